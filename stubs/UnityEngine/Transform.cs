/*
 * Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parent, children,
 * sibling order, Find by path), positions without rotation or scale, and a RectTransform's
 * geometry as Unity documents it, with the messages the engine sends when a parent or a size
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;

        private List<Transform> _children = new List<Transform>();

        [SerializeField] private Vector3 _localPosition;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public virtual Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        /// <summary>The position in the root's space; the stand-in has no rotation or scale.</summary>
        internal Vector3 position
        {
            get { return _parent != null ? _parent.position + localPosition : localPosition; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Insert(Math.Min(index, _parent._children.Count), this);
            }
        }

        /// <summary>Finds a descendant by a slash-separated path of child names.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string childName in path.Split('/'))
            {
                found = found._children.FirstOrDefault(c => c.gameObject.name == childName);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToList().GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Sends OnBeforeTransformParentChanged and OnTransformParentChanged around the change, and
        /// OnCanvasHierarchyChanged when it moves the object under another Canvas.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Canvas canvas = Canvas.Above(this);
            SendToSubtree("OnBeforeTransformParentChanged");
            RectTransform.WatchSizes(this, () => GameObject.ChangeHierarchy(gameObject, () => Attach(parent)));
            if (worldPositionStays)
            {
                localPosition = worldPosition - (parent != null ? parent.position : Vector3.zero);
            }
            SendToSubtree("OnTransformParentChanged");
            if (canvas != Canvas.Above(this))
            {
                SendToSubtree("OnCanvasHierarchyChanged");
            }
        }

        /// <summary>Moves this under the parent with no messages, as the engine does while it builds objects.</summary>
        internal void Attach(Transform parent)
        {
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
        }

        internal void SendToSubtree(string methodName)
        {
            foreach (Behaviour behaviour in gameObject.Subtree().SelectMany(g => g.components.OfType<Behaviour>()).ToList())
            {
                if (behaviour._awoken)
                {
                    behaviour.Send(methodName);
                }
            }
        }

        /// <summary>Puts a RectTransform in this Transform's place in the hierarchy.</summary>
        internal void ReplaceWith(RectTransform rectTransform)
        {
            rectTransform.gameObject = gameObject;
            rectTransform._localPosition = _localPosition;
            rectTransform._parent = _parent;
            rectTransform._children = _children;
            if (_parent != null)
            {
                _parent._children[_parent._children.IndexOf(this)] = rectTransform;
            }
            _children.ForEach(c => c._parent = rectTransform);
            gameObject.components[0] = rectTransform;
            _destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);

        [SerializeField] private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);

        [SerializeField] private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        [SerializeField] private Vector2 _anchoredPosition;

        [SerializeField] private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { WatchSizes(this, () => _anchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { WatchSizes(this, () => _anchorMax = value); }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        /// <summary>The pivot's position relative to the point between the anchors that the pivot names.</summary>
        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; }
        }

        /// <summary>The size less the span between the anchors.</summary>
        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { WatchSizes(this, () => _sizeDelta = value); }
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get { return _anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta = _sizeDelta - offset;
                _anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return _anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta = _sizeDelta + offset;
                _anchoredPosition += Vector2.Scale(offset, _pivot);
            }
        }

        /// <summary>The rectangle in this transform's own space, whose origin is the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect.size, _anchorMax - _anchorMin) + _sizeDelta;
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The pivot's position in the parent's space.</summary>
        public override Vector3 localPosition
        {
            get { return AnchorReference + _anchoredPosition; }
            set { _anchoredPosition = (Vector2)value - AnchorReference; }
        }

        private Rect ParentRect
        {
            get { return parent is RectTransform parentRect ? parentRect.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        private Vector2 AnchorReference
        {
            get
            {
                Rect parentRect = ParentRect;
                Vector2 anchor = _anchorMin + Vector2.Scale(_anchorMax - _anchorMin, _pivot);
                return parentRect.position + Vector2.Scale(parentRect.size, anchor);
            }
        }

        /// <summary>The rectangle on screen, for a hierarchy whose root lies in screen space.</summary>
        internal Rect ScreenRect
        {
            get
            {
                Rect local = rect;
                return new Rect(position.x + local.x, position.y + local.y, local.width, local.height);
            }
        }

        /// <summary>Makes a change and sends OnRectTransformDimensionsChange to each RectTransform below whose size it changed.</summary>
        internal static void WatchSizes(Transform root, Action change)
        {
            List<RectTransform> subtree = root.gameObject.Subtree().Select(g => g.transform).OfType<RectTransform>().ToList();
            Vector2[] sizes = subtree.Select(r => r.rect.size).ToArray();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                if (subtree[i].rect.size != sizes[i])
                {
                    subtree[i].gameObject.SendMessage("OnRectTransformDimensionsChange", null);
                }
            }
        }
    }
}
