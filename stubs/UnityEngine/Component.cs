/*
 * Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the GameObject and
 * Transform a component belongs to, the GetComponent calls, and the engine's messages, found by
 * name whatever their access.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        /// <summary>A component's name is its GameObject's.</summary>
        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        /// <summary>The components of that type on this GameObject and every active one below it.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            return gameObject.Subtree().Where(g => g == gameObject || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class Behaviour : Component
    {
        internal bool _awoken;

        internal bool _started;

        public bool enabled { get; } = true;

        /// <summary>Awake once, then OnEnable, when the GameObject becomes active; OnDisable when it stops being so.</summary>
        internal void Activated(bool active)
        {
            if (active)
            {
                if (!_awoken)
                {
                    _awoken = true;
                    Send("Awake");
                }
                if (enabled && !_destroyed)
                {
                    Send("OnEnable");
                }
            }
            else if (enabled && _awoken)
            {
                Send("OnDisable");
            }
        }

        /// <summary>Calls this behaviour's method of that name, if it has one, with the value if it takes one.</summary>
        internal void Send(string methodName, object value = null)
        {
            for (Type type = GetType(); type != typeof(Behaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
