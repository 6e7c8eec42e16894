/*
 * Relays animation events to registered callbacks. AddCallback stores an Action under its hash
 * code and returns that key, and an animation event that calls OnEvent with that integer invokes
 * the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Components
{
    public class AnimationEventListener : MonoBehaviour
    {
        /// <summary>
        /// Created on the first add, and stays null until something is registered.
        /// </summary>
        private Dictionary<int, Action> _callbacks;
        
        public const string EventHandlerMethod = "OnEvent";
        
        public int AddCallback(Action callback)
        {
            if (callback != null)
            {
                if (_callbacks == null)
                {
                    _callbacks = new Dictionary<int, Action>();
                }

                // The key is the delegate's hash code, so a callback whose hash matches a stored
                // one is refused and -1 is returned.
                var key = callback.GetHashCode();
                if (!_callbacks.ContainsKey(key))
                {
                    _callbacks.Add(key, callback);
                    return key;
                }
            }

            return -1;
        }

        public bool HasCallback(Action callback)
        {
            if (callback != null && _callbacks != null)
            {
                var key = callback.GetHashCode();
                if (_callbacks.ContainsKey(key))
                {
                    return true;
                }
            }

            return false;
        }

        public int RemoveCallback(Action callback)
        {
            if (callback != null && _callbacks != null)
            {
                var key = callback.GetHashCode();
                if (_callbacks.ContainsKey(key))
                {
                    _callbacks.Remove(key);
                    return key;
                }
            }

            return -1;
        }

        /// <summary>
        /// Unknown keys are ignored, so an event fired after RemoveCallback does nothing.
        /// </summary>
        public void OnEvent(int callbackKey)
        {
            if (_callbacks != null && _callbacks.ContainsKey(callbackKey))
            {
                _callbacks[callbackKey]?.Invoke();
            }
        }
    }
}
