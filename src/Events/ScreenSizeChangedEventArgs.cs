using System;


namespace CYDAVIK.UIServices.V1.Events 
{
  /// <summary>
  /// Event arguments for the screen size changed event.
  /// </summary>
  public class ScreenSizeChangedEventArgs : EventArgs
  {

  }
}
