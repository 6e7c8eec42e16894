using UnityEngine;

using System;
using System.Collections.Generic;

using CYDAVIK.UIServices.V1.Components;
using CYDAVIK.UIServices.V1.Interfaces;

using CYDAVIK.LogServices.Interfaces.V1.Interfaces;
using CYDAVIK.LogServices.Interfaces.V1.Arguments;

namespace CYDAVIK.UIServices.V1.Core
{
  /// <summary>
  /// Provides Animator and animation utilities.
  /// </summary>
  public class AnimationService : IAnimationService
  {
    #region Constants
    /// <summary>Format string for error statements.</summary>
    private const string _errorMsgFormat = "Failed to {0}: {1}";
    private const string _errorOp_addAnimationCompletedCallback = "add animation completed callback";
    private const string _errorOp_addAnimationStartedCallback = "add animation started callback";
    private const string _errorOp_removeAnimationCompletedCallback = "remove animation completed callback";
    private const string _errorOp_removeAnimationStartedCallback = "remove animation started callback";
    private const string _errorMsg_callbackNotRegistered = "Callback not registered";
    private const string _errorMsg_failedToCreateAnimationEvent = "Unable to create animation event";
    private const string _errorMsg_failedToGetAnimationClipFormat = "Unable to get animation clip named '{0}'";
    private const string _errorMsg_failedToGetAnimationEventListener = "No AnimationEventListener component found";
    private const string _errorMsg_invalidParameters = "Invalid parameters";
    #endregion


    #region Properties
    /// <summary>Log service used by this library.</summary>
    ILogService _logService;
    #endregion

    #region Constructor
    /// <summary>
    /// Creates an animation service.
    /// </summary>
    /// <param name="logService">LogService to use.</param>
    public AnimationService(ILogService logService)
    {
      _logService = logService;
    }
    #endregion


    #region IAnimationService Methods
    /// <summary>
    /// Adds a completed callback to an animation clip.
    /// </summary>
    /// <param name="animator">Animator containing clip.</param>
    /// <param name="animationName">Name of the clip.</param>
    /// <param name="callback">Callback to be invoked.</param>
    /// <returns>True if operation is successful.</returns>
    public bool AddAnimationCompletedCallback(Animator animator, string animationName, Action callback)
    {
      // Attempt to get animation clip.
      AnimationClip animationClip = this.GetAnimationClip(animator, animationName);
      if (null != animationClip)
      {
        // Attempt to create animation event.
        AnimationEvent animationEvent = this.CreateAnimationEvent(animator, callback);
        if (null != animationEvent)
        {
          // Set time to be at the end.
          animationEvent.time = animationClip.length;

          // Add event to clip.
          animationClip.AddEvent(animationEvent);
          return true;
        }
        else
        {
          this.LogFailure(_errorOp_addAnimationCompletedCallback, _errorMsg_failedToCreateAnimationEvent);
        }
      }
      else
      {
        this.LogFailure(_errorOp_addAnimationCompletedCallback, string.Format(_errorMsg_failedToGetAnimationClipFormat, animationName));
      }
      return false;
    }

    /// <summary>
    /// Adds a started callback to an animation clip.
    /// </summary>
    /// <param name="animator">Animator containing clip.</param>
    /// <param name="animationName">Name of the clip.</param>
    /// <param name="callback">Callback to be invoked.</param>
    /// <returns>True if operation is successful.</returns>
    public bool AddAnimationStartedCallback(Animator animator, string animationName, Action callback)
    {
      // Attempt to get animation clip.
      AnimationClip animationClip = this.GetAnimationClip(animator, animationName);
      if (null != animationClip)
      {
        // Attempt to create animation event.
        AnimationEvent animationEvent = this.CreateAnimationEvent(animator, callback);
        if (null != animationEvent)
        {
          // Set time to be at the start.
          animationEvent.time = 0.0f;

          // Add event to clip.
          animationClip.AddEvent(animationEvent);
          return true;
        }
        else
        {
          this.LogFailure(_errorOp_addAnimationStartedCallback, _errorMsg_failedToCreateAnimationEvent);
        }
      }
      else
      {
        this.LogFailure(_errorOp_addAnimationStartedCallback, string.Format(_errorMsg_failedToGetAnimationClipFormat, animationName));
      }
      return false;
    }

    /// <summary>
    /// Creates an animation event that will trigger a callback.
    /// </summary>
    /// <param name="animator">Animator to use for resolution of the callback.</param>
    /// <param name="callback">Callback to be invoked.</param>
    /// <returns>Animation event if successful, otherwise null.</returns>
    public AnimationEvent CreateAnimationEvent(Animator animator, Action callback)
    {
      // Validate parameters.
      if (null != animator && null != callback)
      {
        // Attempt to acquire listener component on the game object with the animator.
        AnimationEventListener listener = animator.gameObject.GetComponent<AnimationEventListener>();
        if (null == listener)
        {
          // Add component if it doesn't exist.
          listener = animator.gameObject.AddComponent<AnimationEventListener>();
        }

        // Add the callback to the listener and record its key.
        int callbackKey = listener.AddCallback(callback);

        // Return animation event.
        return new AnimationEvent() { functionName = AnimationEventListener.EventHandlerMethod, intParameter = callbackKey };
      }
      return null;
    }

    /// <summary>
    /// Attempts to resolve an animation clip.
    /// </summary>
    /// <param name="animator">Animator used to resolve the animation clip.</param>
    /// <param name="animationName">Name of the animation clip.</param>
    /// <returns>Animation clip if successful, otherwise null.</returns>
    public AnimationClip GetAnimationClip(Animator animator, string animationName)
    {
      // Validate parameters.
      if (null != animator && !string.IsNullOrEmpty(animationName))
      {
        // Attempt to rad animator controller.
        RuntimeAnimatorController animationController = animator.runtimeAnimatorController;
        if (null != animationController)
        {
          // Attempt to get animation clips.
          AnimationClip[] animationClips = animationController.animationClips;
          if (null != animationClips)
          {
            // Iterate animation clips looking for one with a matching name.
            for (int i = 0, length = animationClips.Length; i < length; i++)
            {
              if (animationClips[i].name == animationName)
              {
                return animationClips[i];
              }
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Determines if an animator state trigger is valid.
    /// </summary>
    /// <param name="animator">Animator to use for resolution.</param>
    /// <param name="triggerName">Name of the animator state trigger.</param>
    /// <returns>True, if the animator state trigger is valid.</returns>
    public bool IsValidAnimationTrigger(Animator animator, string triggerName)
    {
      // Validate parameters.
      if (null != animator && !string.IsNullOrEmpty(triggerName))
      {
        // Get parameters.
        AnimatorControllerParameter[] parameters = animator.parameters;
        if (null != parameters)
        {
          // Iterate parameters looking for trigger matching by type and name.
          for (int i = 0, length = parameters.Length; i < length; i++)
          {
            if (AnimatorControllerParameterType.Trigger == parameters[i].type)
            {
              if (parameters[i].name == triggerName)
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Removes a completed callback from an animation clip.
    /// </summary>
    /// <param name="animator">Animator with the animation clip.</param>
    /// <param name="animationName">Name of the animation clip.</param>
    /// <param name="callback">Callback to be removed.</param>
    /// <returns>True if operation was successful.</returns>
    public bool RemoveAnimationCompletedCallback(Animator animator, string animationName, Action callback)
    {
      // Validate parameters.
      if (null != animator && null != callback)
      {
        // Attempt to get animation event listener.
        AnimationEventListener listener = animator.gameObject.GetComponent<AnimationEventListener>();
        if (null != listener)
        {
          // Attempt to remove callback from listener.
          int callbackKey = listener.RemoveCallback(callback);
          if (-1 != callbackKey)
          {
            // Attempt to remove animation event from animation clip.
            if (!string.IsNullOrEmpty(animationName))
            {
              AnimationClip animationClip = this.GetAnimationClip(animator, animationName);
              if (null != animationClip)
              {
                AnimationEvent animationEvent;
                AnimationEvent[] animationEvents = animationClip.events;
                for (int i = 0, length = animationEvents.Length; i < length; i++)
                {
                  animationEvent = animationEvents[i];
                  if (AnimationEventListener.EventHandlerMethod == animationEvent.functionName
                    && callbackKey == animationEvent.intParameter
                    && animationClip.length == animationEvent.time)
                  {
                    List<AnimationEvent> remainingAnimationEvents = new List<AnimationEvent>(animationEvents);
                    remainingAnimationEvents.RemoveAt(i);
                    animationClip.events = remainingAnimationEvents.ToArray();
                    break;
                  }
                }
              }
            }
            return true;
          }
          else
          {
            this.LogFailure(_errorOp_removeAnimationCompletedCallback, _errorMsg_callbackNotRegistered);
          }
        }
        else
        {
          this.LogFailure(_errorOp_removeAnimationCompletedCallback, _errorMsg_failedToGetAnimationEventListener);
        }
      }
      else
      {
        this.LogFailure(_errorOp_removeAnimationCompletedCallback, _errorMsg_invalidParameters);
      }
      return false;
    }

    /// <summary>
    /// Removes a started callback from an animation clip.
    /// </summary>
    /// <param name="animator">Animator with the animation clip.</param>
    /// <param name="animationName">Name of the animation clip.</param>
    /// <param name="callback">Callback to be removed.</param>
    /// <returns>True if operation was successful.</returns>
    public bool RemoveAnimationStartedCallback(Animator animator, string animationName, Action callback)
    {
      // Validate parameters.
      if (null != animator && null != callback)
      {
        // Attempt to get animation event listener.
        AnimationEventListener listener = animator.gameObject.GetComponent<AnimationEventListener>();
        if (null != listener)
        {
          // Attempt to remove callback from listener.
          int callbackKey = listener.RemoveCallback(callback);
          if (-1 != callbackKey)
          {
            // Attempt to remove animation event from animation clip.
            if (!string.IsNullOrEmpty(animationName))
            {
              AnimationClip animationClip = this.GetAnimationClip(animator, animationName);
              if (null != animationClip)
              {
                AnimationEvent animationEvent;
                AnimationEvent[] animationEvents = animationClip.events;
                for (int i = 0, length = animationEvents.Length; i < length; i++)
                {
                  animationEvent = animationEvents[i];
                  if (AnimationEventListener.EventHandlerMethod == animationEvent.functionName
                    && callbackKey == animationEvent.intParameter
                    && 0.0f == animationEvent.time)
                  {
                    List<AnimationEvent> remainingAnimationEvents = new List<AnimationEvent>(animationEvents);
                    remainingAnimationEvents.RemoveAt(i);
                    animationClip.events = remainingAnimationEvents.ToArray();
                    break;
                  }
                }
              }
            }
            return true;
          }
          else
          {
            this.LogFailure(_errorOp_removeAnimationStartedCallback, _errorMsg_callbackNotRegistered);
          }
        }
        else
        {
          this.LogFailure(_errorOp_removeAnimationStartedCallback, _errorMsg_failedToGetAnimationEventListener);
        }
      }
      else
      {
        this.LogFailure(_errorOp_removeAnimationStartedCallback, _errorMsg_invalidParameters);
      }
      return false;
    }
    #endregion

    #region Helpers
    private void LogFailure(string operation, string message)
    {
      _logService.ErrorFormat(_errorMsgFormat, operation, message);
    }
    #endregion
  }
}
