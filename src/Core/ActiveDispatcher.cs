using UnityEngine;

using CYDAVIK.UIServices.V1.Events;
using CYDAVIK.UIServices.V1.Interfaces;


namespace CYDAVIK.UIServices.V1.Core
{

  /// <summary>
  /// Implements IActive and dispatches active status change events.
  /// </summary>
  public class ActiveDispatcher : MonoBehaviour, IActive
  {
    #region Events
    /// <summary>Called after the active state changes.</summary>
    public event ActiveChangedHandler ActiveChanged;
    #endregion


    #region IActive Accessors
    /// <summary>Returns true if the ui element is active.</summary>
    public bool IsActive
    { get { return this.gameObject.activeInHierarchy; } }
    #endregion


    #region IActive Methods
    /// <summary>Invoked when the behavior is enabled.</summary>
    private void OnEnable()
    {
      if (null != this.ActiveChanged)
      {
        this.ActiveChanged(this);
      }
    }

    /// <summary>Invoked when the behavior is disabled.</summary>
    private void OnDisable()
    {
      if (null != this.ActiveChanged)
      {
        this.ActiveChanged(this);
      }
    }
    #endregion
  }
}
