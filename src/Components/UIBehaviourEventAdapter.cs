/*
 * Turns the Unity messages sent to a RectTransform's MonoBehaviour, about parent, canvas-group,
 * canvas-hierarchy and size changes, into C# events, so other components can listen without
 * subclassing. PooledScrollRect adds one to its viewport to hear about size changes.
 */
using System;
using CYDAVIK.UIServices.V1.Interfaces.Components;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Components
{
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviourEventAdapter : MonoBehaviour, IUIBehaviourEventAdapter
    {
        #region Events

        public event EventHandler BeforeTransformParentChanged;
        public event EventHandler CanvasGroupChanged;
        public event EventHandler CanvasHierarchyChanged;
        public event EventHandler RectTransformDimensionsChange;
        public event EventHandler TransformParentChanged;

        #endregion

        #region Protected Methods

        protected void OnBeforeTransformParentChanged()
        {
            BeforeTransformParentChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnCanvasGroupChanged()
        {
            CanvasGroupChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnCanvasHierarchyChanged()
        {
            CanvasHierarchyChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnRectTransformDimensionsChange()
        {
            // Unity calls this when the RectTransform's size changes; like every handler here, it
            // passes this adapter as sender and EventArgs.Empty.
            RectTransformDimensionsChange?.Invoke(this, EventArgs.Empty);
        }

        protected void OnTransformParentChanged()
        {
            TransformParentChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
