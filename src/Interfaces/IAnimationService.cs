/*
 * Helpers around a Unity Animator: checking trigger names, finding clips by name, building
 * AnimationEvents that run a callback, and adding or removing callbacks for the start and
 * completion of a named animation, each add or remove returning a bool.
 */
using System;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
    public interface IAnimationService
    {
        bool IsValidAnimationTrigger(Animator animator, string triggerName);
        AnimationClip GetAnimationClip(Animator animator, string animationName);
        AnimationEvent CreateAnimationEvent(Animator animator, Action callback);
        bool AddAnimationStartedCallback(Animator animator, string animationName, Action callback);
        bool RemoveAnimationStartedCallback(Animator animator, string animationName, Action callback);
        bool AddAnimationCompletedCallback(Animator animator, string animationName, Action callback);
        bool RemoveAnimationCompletedCallback(Animator animator, string animationName, Action callback);
    }
}
