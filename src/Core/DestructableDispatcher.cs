using UnityEngine;

using CYDAVIK.UIServices.V1.Events;
using CYDAVIK.UIServices.V1.Interfaces;


namespace CYDAVIK.UIServices.V1.Core
{

  /// <summary>
  /// Detects and dispatches destruction events.
  /// </summary>
  public class DestructableDispatcher : MonoBehaviour, IDestructable
  {
    #region Events
    /// <summary>Called after the ui element is destroyed.</summary>
    public event ViewDestroyedHandler Destroyed;
    #endregion


    #region IDestructable Accessors
    /// <summary>Returns true of the ui elemenet has been destroyed.</summary>
    public bool IsDestroyed
    { get; private set; }
    #endregion


    #region IDestructable Methods
    /// <summary>Invoked when the MonoBehavior is destroyed.</summary>
    private void OnDestroy()
    {
      this.IsDestroyed = true;
      if (this.Destroyed != null)
      {
        this.Destroyed(this, null);
      }
    }
    #endregion
  }
}
