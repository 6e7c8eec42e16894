using System;
using UnityEngine;


namespace CYDAVIK.UIServices.V1.Events
{
  /// <summary>
  /// Event arguments for the downstream game object instantiated event.
  /// </summary>
  public class GameObjectInstantiatedEventArgs : EventArgs
  {
    /// <summary>The instantiated game object.</summary>
    public GameObject GameObject;


    /// <summary>
    /// Creates event args.
    /// </summary>
    /// <param name="gameObject">Instantiated game object.</param>
    public GameObjectInstantiatedEventArgs(GameObject gameObject)
    {
      this.GameObject = gameObject;
    }
  }
}
