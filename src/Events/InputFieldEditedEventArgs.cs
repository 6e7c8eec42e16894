using System;


namespace CYDAVIK.UIServices.V1.Events 
{
  /// <summary>
  /// Event arguments for the input field edited event.
  /// </summary>
  public class InputFieldEditedEventArgs : EventArgs
  {

  }
}
