using System;


namespace CYDAVIK.UIServices.V1.Events 
{
  /// <summary>
  /// Event arguments for the input field after canceling an edit session.
  /// </summary>
  public class InputFieldValueCancelledEventArgs : EventArgs
  {
    #region Properties
    /// <summary>Text of the input field.</summary>
    private string _text;
    #endregion


    #region Accessors
    /// <summary>Gets/sets the input field text.</summary>
    public string Text
    {
      get { return this._text; }
      set { this._text = value; }
    }
    #endregion


    #region Constructors
    /// <summary>
    /// Creates a input field value cancelled event args.
    /// </summary>
    /// <param name="text">Input field text.</param>
    public InputFieldValueCancelledEventArgs(string text)
    {
      this.Text = text;
    }
    #endregion
  }
}
