using System;


namespace CYDAVIK.UIServices.V1.Events 
{
  /// <summary> 
  /// InputFieldValueSubmitted EventArgs. 
  /// </summary> 
  public class InputFieldValueSubmittedEventArgs : EventArgs
  {
    #region Properties
    private string _text;
    #endregion

   #region Accessors
   /// <summary> 
   /// Get/set the text 
   /// </summary> 
    public string Text
    {
      get { return this._text; }
      set { this._text = value; }
    }
   #endregion

    /// <summary> 
    /// Constructor. 
    /// </summary> 
    /// <param name="text">Submitted result of inputbox</param> 
    public InputFieldValueSubmittedEventArgs(string text)
    {
      this.Text = text;
    }
  }
}
