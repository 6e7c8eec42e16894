using System;


namespace CYDAVIK.UIServices.V1.Events 
{
  /// <summary>
  /// Event arguments for the aspect radio changed event.
  /// </summary>
  public class AspectRatioChangedEventArgs : EventArgs
  {

  }
}
