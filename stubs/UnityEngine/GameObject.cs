/*
 * Stand-in for the Unity engine's GameObject: a name, a Transform (a RectTransform once one is
 * added), its components, its active state, and the messages the engine sends to its behaviours
 * when they are added, enabled, disabled or destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every GameObject not yet destroyed, in the order they were made.</summary>
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        internal bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.Attach(new Transform());
            All.Add(this);
            foreach (Type type in components)
            {
                this.AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            ChangeHierarchy(this, () => _activeSelf = value);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components the type requires first, then the component itself, which gets Awake
        /// and OnEnable at once when the GameObject is active.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    transform.ReplaceWith(new RectTransform());
                }
                return transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = Attach((Component)Activator.CreateInstance(componentType, true));
            if (component is Behaviour behaviour && activeInHierarchy)
            {
                behaviour.Activated(true);
            }
            return component;
        }

        /// <summary>Calls the method of that name on every behaviour of the GameObject.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                behaviour.Send(methodName, value);
            }
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>This GameObject and all below it, parents before children.</summary>
        internal List<GameObject> Subtree()
        {
            var result = new List<GameObject> { this };
            foreach (Transform child in transform)
            {
                result.AddRange(child.gameObject.Subtree());
            }
            return result;
        }

        /// <summary>
        /// Makes a change to the hierarchy and sends OnEnable or OnDisable to the behaviours whose
        /// GameObject becomes active or inactive in the hierarchy through it.
        /// </summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> subtree = root.Subtree();
            bool[] wasActive = subtree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                if (subtree[i].activeInHierarchy != wasActive[i])
                {
                    subtree[i].Activated(!wasActive[i]);
                }
            }
        }

        internal void Activated(bool active)
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                behaviour.Activated(active);
            }
        }

        internal void DestroyHierarchy()
        {
            if (_destroyed)
            {
                return;
            }
            List<GameObject> subtree = Subtree();
            subtree.Where(g => g.activeInHierarchy).ToList().ForEach(g => g.Activated(false));
            subtree.SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b._awoken).ToList().ForEach(b => b.Send("OnDestroy"));
            transform.Attach(null);
            foreach (GameObject gameObject in subtree)
            {
                gameObject.components.ForEach(c => c._destroyed = true);
                gameObject._destroyed = true;
                All.Remove(gameObject);
            }
        }

        internal void DestroyComponent(Component component)
        {
            if (component is Transform)
            {
                return;
            }
            if (component is Behaviour behaviour && !component._destroyed)
            {
                if (activeInHierarchy)
                {
                    behaviour.Activated(false);
                }
                if (behaviour._awoken)
                {
                    behaviour.Send("OnDestroy");
                }
            }
            components.Remove(component);
            component._destroyed = true;
        }
    }
}
