/*
 * Stand-in for the Unity engine's animation: an Animator with its controller's clips and
 * parameters, clips that hold animation events, and playing a clip, which sends each of its events
 * in time order to the Animator's GameObject as a message.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        private List<AnimationEvent> _events = new List<AnimationEvent>();

        public float length { get; set; }

        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set { _events = new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            _events.Add(evt);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; }

        /// <summary>The parameters the controller declares, which its Animator reads.</summary>
        public AnimatorControllerParameter[] parameters { get; set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorControllerParameter[] parameters
        {
            get { return runtimeAnimatorController != null ? runtimeAnimatorController.parameters : null; }
        }

        /// <summary>Plays the clip of that name through, sending its events in time order.</summary>
        public void Play(string stateName)
        {
            AnimationClip clip = runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c.name == stateName);
            if (clip != null)
            {
                foreach (AnimationEvent evt in clip.events.OrderBy(e => e.time))
                {
                    gameObject.SendMessage(evt.functionName, evt.intParameter);
                }
            }
        }
    }
}
