using System;


namespace CYDAVIK.UIServices.V1.Events 
{
  /// <summary>
  /// Event arguments for the ui element destroyed event.
  /// </summary>
  public class ViewDestroyedEventArgs : EventArgs
  {

  }
}
