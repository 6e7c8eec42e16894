/*
 * Stand-in for the Unity engine's UI: canvases, canvas groups, the layout group base, the scroll
 * rect and UnityEvent. Each does the engine's part: layout places children in the parent's rect,
 * a scroll rect moves its content over the scrollable range, and canvas changes send their
 * messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [Flags]
    public enum DrivenTransformProperties
    {
        AnchoredPositionX = 2,
        AnchoredPositionY = 4,
        AnchorMinX = 256,
        AnchorMinY = 512,
        AnchorMaxX = 1024,
        AnchorMaxY = 2048,
        SizeDeltaX = 4096,
        SizeDeltaY = 8192
    }

    /// <summary>Only the editor reads what a tracker records, so at run time it keeps nothing.</summary>
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>The nearest Canvas on the transform or above it.</summary>
        internal static Canvas Above(Transform transform)
        {
            for (; transform != null; transform = transform.parent)
            {
                Canvas canvas = transform.GetComponent<Canvas>();
                if (canvas != null)
                {
                    return canvas;
                }
            }
            return null;
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        /// <summary>A change sends OnCanvasGroupChanged to the group's GameObject and all below it.</summary>
        public float alpha
        {
            get { return _alpha; }
            set
            {
                if (_alpha != value)
                {
                    _alpha = value;
                    transform.SendToSubtree("OnCanvasGroupChanged");
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset(0, 0, 0, 0);

        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected DrivenRectTransformTracker m_Tracker;

        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

        public RectOffset padding { get { return m_Padding; } set { SetProperty(ref m_Padding, value); } }

        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { SetProperty(ref m_ChildAlignment, value); } }

        protected RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        protected List<RectTransform> rectChildren
        {
            get { return m_RectChildren; }
        }

        /// <summary>Gathers the active RectTransform children, which both layout passes place.</summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeInHierarchy && child is RectTransform rectChild)
                {
                    m_RectChildren.Add(rectChild);
                }
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        /// <summary>Records the group's own size for a parent layout; the stand-in has none that reads it.</summary>
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
        }

        /// <summary>Where a block of the required size starts inside the padded rect, by childAlignment.</summary>
        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float surplusSpace = rectTransform.rect.size[axis] - requiredSpace;
            float alignmentOnAxis = (axis == 0 ? (int)childAlignment % 3 : (int)childAlignment / 3) * 0.5f;
            return (axis == 0 ? padding.left : padding.top) + surplusSpace * alignmentOnAxis;
        }

        /// <summary>Places and sizes a child along an axis, measured from the parent's top left.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (axis == 0)
            {
                rect.anchorMin = new Vector2(0f, rect.anchorMin.y);
                rect.anchorMax = new Vector2(0f, rect.anchorMax.y);
                rect.sizeDelta = new Vector2(size, rect.sizeDelta.y);
                rect.anchoredPosition = new Vector2(pos + size * rect.pivot.x, rect.anchoredPosition.y);
            }
            else
            {
                rect.anchorMin = new Vector2(rect.anchorMin.x, 1f);
                rect.anchorMax = new Vector2(rect.anchorMax.x, 1f);
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, size);
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -pos - size * (1f - rect.pivot.y));
            }
        }

        /// <summary>The engine also marks the layout for a rebuild; here the game runs the passes itself.</summary>
        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            currentValue = newValue;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public UnityEvent<Vector2> onValueChanged { get; } = new UnityEvent<Vector2>();

        private (Vector3, Vector2, Vector2) _prevData;

        /// <summary>
        /// Where the viewport stands over the content, 0 to 1 on each axis (0 is left and bottom).
        /// Setting it moves the content and raises onValueChanged, as a drag does.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
                RaiseValueChanged();
            }
        }

        /// <summary>At the end of the frame, a content or viewport moved or resized otherwise raises onValueChanged too.</summary>
        protected void LateUpdate()
        {
            if (content != null && !_prevData.Equals(CurrentData))
            {
                RaiseValueChanged();
            }
        }

        private (Vector3, Vector2, Vector2) CurrentData
        {
            get { return (content.localPosition, content.rect.size, viewport.rect.size); }
        }

        private void RaiseValueChanged()
        {
            _prevData = CurrentData;
            onValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>The content's lower or left edge in the viewport's space.</summary>
        private float ContentMin(int axis)
        {
            return ((Vector2)content.localPosition)[axis] + content.rect.position[axis];
        }

        /// <summary>How much of the content the viewport can't show at once.</summary>
        private float HiddenLength(int axis)
        {
            return content.rect.size[axis] - viewport.rect.size[axis];
        }

        private float GetNormalizedPosition(int axis)
        {
            float viewMin = viewport.rect.position[axis];
            if (HiddenLength(axis) <= 0f)
            {
                return viewMin > ContentMin(axis) ? 1f : 0f;
            }
            return (viewMin - ContentMin(axis)) / HiddenLength(axis);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            float delta = viewport.rect.position[axis] - value * HiddenLength(axis) - ContentMin(axis);
            content.anchoredPosition += axis == 0 ? new Vector2(delta, 0f) : new Vector2(0f, delta);
        }
    }
}
