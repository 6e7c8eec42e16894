using System;


namespace CYDAVIK.UIServices.V1.Events 
{

  /// <summary> 
  /// InputFieldValueChanged EventArgs. 
  /// </summary> 
  public class InputFieldValueChangedEventArgs : EventArgs
  {

    // Property 
    private string _text;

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
    /// <param name="text">Text of inputbox</param> 
    public InputFieldValueChangedEventArgs(string text)
    {
      this.Text = text;
    }
  }
}
