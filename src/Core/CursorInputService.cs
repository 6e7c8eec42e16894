/*
 * Each frame, tracks the left mouse button and pointer, raycasts the user interface under the
 * pointer through Unity's current EventSystem, and applies a cursor through the injected cursor
 * service. Update runs CheckMouseState, then Process, then ResetForFrame, in that fixed order.
 * Only the topmost hit is examined: the bound object at it or above it gets its custom binding for
 * the hover, click or drag state, or else the resolver's default for that state. Every other case
 * uses the service's default cursor.
 */
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.LogServices.Interfaces.V1.Interfaces;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYDAVIK.UIServices.V1.Core
{
  /// <summary>
  /// Manages cursor input, raycasts and cursor binding resolution.
  /// </summary>
  public class CursorInputService : MonoBehaviour, ICursorInputService
  {
    /// <summary>
    /// +INTERNAL. Container for mouse state detection.
    /// </summary>
    PointerEventData _eventData;

    /// <summary>
    /// +INTERNAL. Service for managing the applied cursor.
    /// </summary>
    [Inject]
    ICursorService _cursorService;

    /// <summary>
    /// +INTERNAL. Service for resolving a cursors binding type to a default cursor name.
    /// </summary>
    [Inject]
    ICursorResolver _cursorResolver;

    /// <summary>
    /// +INTERNAL. Helper instance holding the state about the current/last mouse down state.
    /// </summary>
    bool _isMouseDown;

    /// <summary>
    /// +INTERNAL. Helper instance holding the state about the current/last mouse drag state.
    /// </summary>
    bool _isDragging;

    /// <summary>
    /// +INTERNAL. Helper instance holding the state about the current/last mouse move state.
    /// </summary>
    bool _didMove;

    /// <summary>
    /// +INTERNAL. Helper instance holding the state about the current/last mouse position.
    /// </summary>
    Vector3 _lastMousePosition;

    /// <summary>
    /// +INTERNAL. The log service for logging errors.
    /// </summary>
    [Inject]
    ILogService _logService;

    /// <summary>
    /// +INTERNAL. Cached Unitys <see cref="EventSystem"/>.
    /// </summary>
    EventSystem _eventSystem;

    GameObject _cachedRaycastTarget;

    GameObject _cachedCursorTarget;

    GameObject _cachedMouseDownTarget;

    bool _hadActiveBinding;

    /// <summary>
    /// +INTERNAL. Reused list holding the raycast results of the current frame.
    /// </summary>
    List<RaycastResult> _raycastResults;

    /// <summary>
    /// This is optional; when none is injected, the hits keep the order RaycastAll produced.
    /// </summary>
    [Inject]
    ICursorSortingStrategy _cursorSortingStrategy;

    /// <summary>
    /// The results list is created once and reused by every Process call, and the object survives
    /// scene loads so cursor tracking continues.
    /// </summary>
    void Awake()
    {
      // create list for raycast results
      _raycastResults = new List<RaycastResult>();

      // protect object
      DontDestroyOnLoad(this.gameObject);
    }

    bool _enabled = true;

    /// <summary>
    /// While disabled, Update skips every step, so the cursor stays as last applied and the mouse
    /// flags are not refreshed until re-enabled.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
      this._enabled = enabled;
    }

    /// <summary>
    /// +INTERNAL. 
    /// Keeps track of the mouse state for every frame and initiates the cursor change if necessary.
    /// </summary>
    void Update()
    {
      if (this._enabled)
      {
        // This must run before Process, because the cursor state chosen for the hit is read from
        // the flags set here.
        CheckMouseState();
        Process();

        ResetForFrame();
      }
    }

    protected virtual void CheckMouseState()
    {
      // store whether the mouse button is currently pressed
      _isMouseDown = Input.GetMouseButton(0);

      // if mouse has been moved -> set move flag
      if (_lastMousePosition != Input.mousePosition)
      {
        _didMove = true;

        // Moving with the button held starts a drag. For example, a press with no movement yields
        // Click, and the next frame in which the pointer moves while still held yields Drag.
        if (_isMouseDown)
        {
          _isDragging = true;
        }
      }

      // Dragging persists while the button stays down, even if the pointer stops, and ends only on
      // release.
      if (!_isMouseDown)
      {
        _isDragging = false;
      }

      _lastMousePosition = Input.mousePosition;
    }

    protected virtual void Process()
    {
      // get current eventsystem
      EventSystem currentEventSystem = EventSystem.current;

      // check current Unity EventSystem
      if (_eventSystem != currentEventSystem)
      {
        _eventSystem = currentEventSystem;
        
        // create new PointerEventData used for determining the cursor state
        _eventData = new PointerEventData(_eventSystem);
      }

      _raycastResults.Clear();

      // a scene may have no event system: then nothing is hit
      if (null != _eventSystem)
      {
        // setup pointer position (current selected mouse position)
        _eventData.position = Input.mousePosition;

        // use Unitys standard raycast to determine all ui elements - handled by Unitys EventSystem
        _eventSystem.RaycastAll(_eventData, _raycastResults);
      }

      // sort results prioritized by depth
      UpdateAndSortResults(_raycastResults);

      // apply cursor based on raycast targets
      HandleRaycastTargets(_raycastResults);
    }

    protected virtual void ResetForFrame()
    {
      // reset control flags
      _didMove = false;
    }

    void UpdateAndSortResults(List<RaycastResult> raycastResults)
    {
      // sort the results by sorting strategy
      if (_cursorSortingStrategy != null)
      {
        // The sorted sequence is copied to a new list before clearing, so it cannot depend on the
        // list being emptied; the sorted hits then refill the same list object.
        List<RaycastResult> sortedResults = _cursorSortingStrategy.Sort(raycastResults).ToList();

        raycastResults.Clear();
        raycastResults.AddRange(sortedResults);
      }
    }

    /// <summary>
    /// Only the first result decides the cursor: if neither the topmost hit nor any of its parents
    /// has a binding, the default cursor is applied even when a lower hit has one.
    /// </summary>
    void HandleRaycastTargets(List<RaycastResult> raycastResults)
    {
      // only handle cursors when raycast has targets
      if (raycastResults.Count() > 0)
      {
        // find the bound gameobject at the topmost hit or above it, e.g. the button whose label is hit
        GameObject boundGameObject = GetCursorBoundGameObjectInParentRecursive(raycastResults[0].gameObject);
        if (null != boundGameObject)
        {
          HandleRaycastTarget(boundGameObject);
        }
        else
        {
          _cachedRaycastTarget = null;
          _cursorService.SetDefaultCursor();
        }
      }
      else
      {
        _cachedRaycastTarget = null;
        _cursorService.SetDefaultCursor();
      }
    }

    void HandleRaycastTarget(GameObject boundGameObject)
    {
      // determine cursor state for current frame
      CursorBindingType cursorBindingType = GetCursorStateForObject(boundGameObject);

      // determine cursor based on CursorState
      SetCursorByType(boundGameObject, cursorBindingType);
    }

    /// <summary>
    /// Button state alone picks the type, and the object argument is not consulted. Down and
    /// dragging gives Drag, down without a drag gives Click, and button up gives Hover.
    /// </summary>
    CursorBindingType GetCursorStateForObject(GameObject gameObject)
    {
      if (_isMouseDown)
      {
        if (_isDragging)
        {
          return CursorBindingType.Drag;
        }
        else
        {
          return CursorBindingType.Click;
        }
      }
      else
      {
        return CursorBindingType.Hover;
      }
    }

    GameObject GetCursorBoundGameObjectInParentRecursive(GameObject gameObject)
    {
      while (null != gameObject)
      {
        if (_cursorService.HasBinding(gameObject))
        {
          break;
        }

        Transform parent = gameObject.transform.parent;

        gameObject = null != parent ? parent.gameObject : null;
      }

      return gameObject;
    }

    /// <summary>
    /// A custom binding for this object and type wins. For example, a Hover binding is ignored
    /// while the state is Click, which then falls back to the resolver's default for Click.
    /// </summary>
    void SetCursorByType(GameObject gameObject, CursorBindingType cursorBindingType)
    {
      // is a custom cursor set by game logic -> use intended cursor
      CursorBinding cursorBinding = _cursorService.GetCustomBinding( gameObject, cursorBindingType);

      if (cursorBinding != null)
      {
        _cursorService.SetCursor(cursorBinding.Name);
      }
      else // no custom cursor set -> use default cursor for interaction type
      {
        SetDefaultCursor(cursorBindingType);
      }
    }

    void SetDefaultCursor(CursorBindingType bindingType)
    {
      string defaultCursor = _cursorResolver.GetDefaultCursor(bindingType);

      _cursorService.SetCursor(defaultCursor);
    }
  }
}
