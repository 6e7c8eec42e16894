/*
 * Stand-in for the Unity engine's UnityEngine.Object: a name, destruction after which the object
 * compares equal to null and converts to false, and Instantiate, which copies a GameObject with
 * its components, their serialized fields and its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = IsNull(a), bIsNull = IsNull(b);
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// This is plain reference equality, so a destroyed object does not Equals null here
        /// although == says it is null; Unity's Equals compares as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj._destroyed;
        }

        /// <summary>
        /// Sends OnDisable and OnDestroy to the behaviours, then the object reads as null. The engine
        /// defers this to the end of the frame; the stand-in does it at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyHierarchy();
            }
            else if (obj is Component component)
            {
                component.gameObject.DestroyComponent(component);
            }
        }

        /// <summary>The stand-in loads no scenes, so every object already survives.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// The result includes inactive GameObjects and their components, unlike Unity's
        /// FindObjectsOfType, which leaves out inactive objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.All.SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, clones);
            clone.name = source.name + "(Clone)";
            clone.transform.Attach(parent);
            foreach (var pair in clones.Where(p => p.Key is Component).ToList())
            {
                CopySerializedFields((Component)pair.Key, (Component)pair.Value, clones);
            }
            foreach (GameObject gameObject in clone.Subtree().Where(g => g.activeInHierarchy))
            {
                gameObject.Activated(true);
            }
            return (T)clones[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> clones)
        {
            var clone = new GameObject(source.name);
            clone._activeSelf = source.activeSelf;
            if (source.transform is RectTransform)
            {
                clone.AddComponent(typeof(RectTransform));
            }
            clones[source] = clone;
            clones[source.transform] = clone.transform;
            foreach (Component component in source.components.Skip(1))
            {
                clones[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (Transform child in source.transform)
            {
                CloneHierarchy(child.gameObject, clones).transform.Attach(clone.transform);
            }
            return clone;
        }

        private static void CopySerializedFields(Component source, Component clone, Dictionary<Object, Object> clones)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute))) || field.IsDefined(typeof(SerializeField), true))
                    {
                        object value = field.GetValue(source);
                        // Any other value, a list or array included, is copied by reference, so
                        // the original and the clone share it; Unity's serialization gives the
                        // clone its own copy.
                        field.SetValue(clone, value is Object obj && clones.ContainsKey(obj) ? clones[obj] : value);
                    }
                }
            }
        }
    }
}
