using System;
using System.Collections.Generic;
using UnityEngine;

using CYDAVIK.UIServices.V1.Events;
using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
  /// <summary>
  /// Provides methods to binding and activate cursor data.
  /// </summary>
  public class CursorService : ICursorService
  {
    #region Constants
    private const string _errorSetCursor = "Failed to set cursor. Cursor '{0}' not found.";
    #endregion


    #region Accessors
    /// <summary>Gets a reference to the active cursor name.</summary>
    public string ActiveCursorName
    { get; private set; }

    /// <summary>Gets a reference to the currently used cursor resolver.</summary>
    public ICursorResolver CursorResolver
    { get; private set; }

    /// <summary>Gets a value indicating if the cursor service has an active binding.</summary>
    public bool HasActiveBinding
    { get; private set; }
    #endregion


    #region Properties
    /// <summary>Map of cursor bindings per game object.</summary>
    private Dictionary<GameObject, List<CursorBinding>> _customBindings = new Dictionary<GameObject, List<CursorBinding>>();

    /// <summary>Set of game objects bound to the default binding.</summary>
    private List<GameObject> _defaultBindings = new List<GameObject>();
    #endregion


    #region Constructor
    public CursorService(ICursorResolver cursorResolver)
    {
      this.CursorResolver = cursorResolver;
    }
    #endregion


    #region Methods
    /// <summary>
    /// Sets the current cursor.
    /// </summary>
    /// <param name="cursorName">Cursor name to set.</param>
    public void SetCursor(string cursorName)
    {
      // Ignore cursor name if already active.
      if (cursorName != this.ActiveCursorName)
      {
        // Attempt to get the target cursor.
        ICursorData cursorData = this.CursorResolver.GetCursorData(cursorName);
        if (null != cursorData)
        {
          // Set name of active cursor.
          this.ActiveCursorName = cursorName;

          // Apply the cursor.
          Cursor.SetCursor(cursorData.Texture, cursorData.HotSpot, cursorData.CursorMode);
        }
      }
    }

    /// <summary>
    /// Clears the current cursor and resets to default.
    /// </summary>
    public void SetDefaultCursor()
    {
      if (null != this.ActiveCursorName)
      {
        // Clear the active cursor name.
        this.ActiveCursorName = null;

        // Clear the Unity-level cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
      }
    }

    /// <summary>
    /// Determines if a game object has cursor bindings.
    /// </summary>
    /// <param name="gameObject">Target game object.</param>
    /// <returns>True, if the game object has an associated cursor.</returns>
    public bool HasBinding(GameObject gameObject)
    {
      return null != gameObject && (_defaultBindings.Contains(gameObject) || _customBindings.ContainsKey(gameObject));
    }

    /// <summary>
    /// Returns a custom cursor binding for the given cursor binding type, if it exists.
    /// </summary>
    /// <param name="gameObject">Gameobject to query.</param>
    /// <param name="cursorBindingType">Cursor binding type.</param>
    /// <returns>The cursor bining for the given game object an binding type.</returns>
    public CursorBinding GetCustomBinding(GameObject gameObject, CursorBindingType cursorBindingType)
    {
      if (null != gameObject && _customBindings.ContainsKey(gameObject))
      {
        for (int i = 0; i < _customBindings[gameObject].Count; i++)
        {
          if (_customBindings[gameObject][i].Type == cursorBindingType)
          {
            return _customBindings[gameObject][i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Binds the target game object to a cursor.
    /// </summary>
    /// <param name="gameObject">The target game object.</param>
    public void BindCustomCursor(GameObject gameObject, CursorBinding cursorBinding)
    {
      if (null != gameObject)
      {
        if (!_customBindings.ContainsKey(gameObject))
        {
          _customBindings.Add(gameObject, new List<CursorBinding>());
          this.TrackActiveState(gameObject);
          this.TrackDestruction(gameObject);

          // Work-around for generators that instantiate before enabling the target binding game objects.
          if (gameObject.activeInHierarchy)
          {
            this.HasActiveBinding = true;
          }
        }
        if (!_customBindings[gameObject].Contains(cursorBinding))
        {
          _customBindings[gameObject].Add(cursorBinding);
        }
      }
    }

    /// <summary>
    /// Unbinds a game object from handling cursor events.
    /// </summary>
    /// <param name="gameObject">The target game object.</param>
    public void UnbindCustomCursor(GameObject gameObject, CursorBinding cursorBinding)
    {
      if (null != gameObject && _customBindings.ContainsKey(gameObject))
      {
        List<CursorBinding> list = _customBindings[gameObject];
        list.Remove(cursorBinding);
        if (0 == list.Count)
        {
          _customBindings.Remove(gameObject);
          if (!_defaultBindings.Contains(gameObject))
          {
            this.UntrackActiveState(gameObject);
            this.UntrackDestruction(gameObject);
          }
        }
      }
    }

    /// <summary>
    /// Binds the target game object to a cursor.
    /// </summary>
    /// <param name="gameObject">The target game object.</param>
    public void Bind(GameObject gameObject)
    {
      if (null != gameObject && !_defaultBindings.Contains(gameObject))
      {
        _defaultBindings.Add(gameObject);
        this.TrackActiveState(gameObject);
        this.TrackDestruction(gameObject);

        // Work-around for generators that instantiate before enabling the target binding game objects.
        if (gameObject.activeInHierarchy)
        {
          this.HasActiveBinding = true;
        }
      }
    }

    /// <summary>
    /// Unbinds a game object from handling cursor events.
    /// </summary>
    /// <param name="gameObject">The target game object.</param>
    public void Unbind(GameObject gameObject)
    {
      if (null != gameObject)
      {
        _defaultBindings.Remove(gameObject);
        _customBindings.Remove(gameObject);
        this.UntrackActiveState(gameObject);
        this.UntrackDestruction(gameObject);
        this.EvaluateActiveBindings();
      }
    }

    /// <summary>
    /// Tracks the active state of a game object, if possible.
    /// </summary>
    /// <param name="gameObject">Game object to track.</param>
    private void TrackActiveState(GameObject gameObject)
    {
      if (null != gameObject)
      {
        IActive activeTracker = gameObject.GetComponent<IActive>();
        if (null == activeTracker)
        {
          activeTracker = gameObject.AddComponent<ActiveDispatcher>();
        }
        // An object bound both ways is tracked once, so Unbind's one untrack releases it.
        activeTracker.ActiveChanged -= this.OnActiveChanged;
        activeTracker.ActiveChanged += this.OnActiveChanged;
      }
    }

    /// <summary>
    /// Untracks the target game object.
    /// </summary>
    /// <param name="gameObject">Game object to untrack.</param>
    private void UntrackActiveState(GameObject gameObject)
    {
      if (null != gameObject)
      {
        IActive activeTracker = gameObject.GetComponent<IActive>();
        if (null != activeTracker)
        {
          activeTracker.ActiveChanged -= this.OnActiveChanged;
        }
      }
    }

    /// <summary>
    /// Invoked when a game object's active state changes.
    /// </summary>
    /// <param name="sender">Active tracker whose state changed.</param>
    private void OnActiveChanged(IActive sender)
    {
      if (sender.IsActive)
      {
        this.HasActiveBinding = true;
      }
      else
      {
        this.EvaluateActiveBindings();
      }
    }

    /// <summary>
    /// Evaluates the active bindings.
    /// </summary>
    private void EvaluateActiveBindings()
    {
      // Clean up stale bindings.
      this.GCBindings();

      // Iterate default bindings.
      for (int i = 0, length = _defaultBindings.Count; i < length; i++)
      {
        if (_defaultBindings[i].activeInHierarchy)
        {
          this.HasActiveBinding = true;
          return;
        }
      }

      // Iterate custom cursor handlers.
      foreach (GameObject gameObject in _customBindings.Keys)
      {
        if (gameObject.activeInHierarchy)
        {
          this.HasActiveBinding = true;
          return;
        }
      }

      // No active bindings were discovered.
      this.HasActiveBinding = false;
    }

    /// <summary>
    /// Clean up stale bindings.
    /// </summary>
    private void GCBindings()
    {
      // Check for destroyed game objects designating default cursors.
      for (int i = _defaultBindings.Count - 1; i >= 0; i--)
      {
        if (null == _defaultBindings[i])
        {
          _defaultBindings.RemoveAt(i);
        }
      }

      // Check for destroyed game objects designating custom cursors.
      foreach (GameObject gameObject in _customBindings.Keys)
      {
        if (null == gameObject)
        {
          this.ReconstructCustomBindingsMap();
          return;
        }
      }
    }

    private void ReconstructCustomBindingsMap()
    {
      // Collect remaining entries.
      List < KeyValuePair<GameObject, List<CursorBinding>>> remainingEntries = new List<KeyValuePair<GameObject, List<CursorBinding>>>();
      foreach (KeyValuePair<GameObject, List<CursorBinding>> pair in _customBindings)
      {
        if (null != pair.Key)
        {
          remainingEntries.Add(pair);
        }
      }

      // Nuke and re-build.
      _customBindings.Clear();
      for (int i = 0, length = remainingEntries.Count; i < length; i++)
      {
        KeyValuePair<GameObject, List<CursorBinding>> pair = remainingEntries[i];
        _customBindings.Add(pair.Key, pair.Value);
      }
    }

    /// <summary>
    /// Tracks the destruction of the target game object.
    /// </summary>
    /// <param name="gameObject">Game object to track.</param>
    private void TrackDestruction(GameObject gameObject)
    {
      if (null != gameObject)
      {
        IDestructable destructableTracker = gameObject.GetComponent<IDestructable>();
        if (null == destructableTracker)
        {
          destructableTracker = gameObject.AddComponent<DestructableDispatcher>();
        }
        destructableTracker.Destroyed -= this.OnDestroyed;
        destructableTracker.Destroyed += this.OnDestroyed;
      }
    }

    /// <summary>
    /// Untracks the target game object.
    /// </summary>
    /// <param name="gameObject">Game object to untrack.</param>
    private void UntrackDestruction(GameObject gameObject)
    {
      if (null != gameObject)
      {
        IDestructable destructableTracker = gameObject.GetComponent<IDestructable>();
        if (null != destructableTracker)
        {
          destructableTracker.Destroyed -= this.OnDestroyed;
        }
      }
    }

    /// <summary>
    /// Invoked when a game object is destroyed.
    /// </summary>
    /// <param name="sender">Component that dispatched the destruction.</param>
    /// <param name="args">Event arguments.</param>
    private void OnDestroyed(object sender, ViewDestroyedEventArgs args)
    {
      Component component = sender as Component;
      if (null != component)
      {
        this.Unbind(component.gameObject);
      }
    }
    #endregion
  }
}
