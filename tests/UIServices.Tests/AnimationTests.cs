/*
 * Checks how AnimationService attaches started and completed callbacks to a named clip on an
 * Animator, removes them, validates trigger parameters and reports failures through its log. Each
 * test gets an Animator named Door. Its controller holds one 0.5-second clip called Open, a
 * trigger parameter and a bool parameter. A RecordingLog captures every formatted message, so
 * assertions can check the exact text or that nothing was logged.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.LogServices.Interfaces.V1.Interfaces;
using CYDAVIK.UIServices.V1.Core;
using UnityEngine;
using Xunit;

namespace UIServices.Tests
{
    /// <summary>
    /// Keeps error and fatal messages as formatted strings in one list, in the order they were
    /// logged.
    /// </summary>
    public class RecordingLog : ILogService
    {
        public readonly List<string> Lines = new List<string>();

        public void ErrorFormat(string format, params object[] args)
        {
            Lines.Add(string.Format(format, args));
        }

        public void FatalFormat(string format, params object[] args)
        {
            Lines.Add(string.Format(format, args));
        }
    }

    public class AnimationTests : SceneTest
    {
        readonly RecordingLog _log = new RecordingLog();
        readonly AnimationService _animations;
        readonly Animator _animator;
        readonly List<string> _calls = new List<string>();

        /// <summary>
        /// xUnit builds a new instance for each test, so the log, the call list and the Animator
        /// never carry over between tests.
        /// </summary>
        public AnimationTests()
        {
            _animations = new AnimationService(_log);
            _animator = new GameObject("Door").AddComponent<Animator>();
            _animator.runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = new[] { new AnimationClip { name = "Open", length = 0.5f } },
                parameters = new[]
                {
                    new AnimatorControllerParameter { name = "Toggle", type = AnimatorControllerParameterType.Trigger },
                    new AnimatorControllerParameter { name = "Locked", type = AnimatorControllerParameterType.Bool }
                }
            };
        }

        void Started()
        {
            _calls.Add("started");
        }

        void Completed()
        {
            _calls.Add("completed");
        }

        [Fact]
        public void StartedAndCompletedCallbacksFireInOrderWhenTheClipPlays()
        {
            // Locked exists but is a bool parameter, so only Toggle counts as a valid trigger.
            Assert.True(_animations.IsValidAnimationTrigger(_animator, "Toggle"));
            Assert.False(_animations.IsValidAnimationTrigger(_animator, "Locked"));
            Assert.Equal("Open", _animations.GetAnimationClip(_animator, "Open").name);

            // The completed callback is registered before the started one, yet the expected order
            // is started then completed, so the recorded order does not come from registration
            // order.
            Assert.True(_animations.AddAnimationCompletedCallback(_animator, "Open", Completed));
            Assert.True(_animations.AddAnimationStartedCallback(_animator, "Open", Started));
            _animator.Play("Open");

            Assert.Equal(new[] { "started", "completed" }, _calls);
            Assert.Empty(_log.Lines);
        }

        [Fact]
        public void ARemovedCallbacksEventNoLongerFires()
        {
            Action started = Started;
            _animations.AddAnimationStartedCallback(_animator, "Open", started);

            // Removal reports success and also takes the event off the clip, which the last
            // assertion checks through the clip's events array.
            Assert.True(_animations.RemoveAnimationStartedCallback(_animator, "Open", started));
            _animator.Play("Open");

            Assert.Empty(_calls);
            Assert.Empty(_animations.GetAnimationClip(_animator, "Open").events);
        }

        [Fact]
        public void RemovingACallbackNeverAddedFailsAndLogs()
        {
            // The first removal fails before anything was added to the Animator. After a started
            // callback is added, the second removal fails with a different message, because the
            // listener component now exists but this completed callback was never registered.
            Action never = Completed;
            Assert.False(_animations.RemoveAnimationCompletedCallback(_animator, "Open", never));
            _animations.AddAnimationStartedCallback(_animator, "Open", Started);
            Assert.False(_animations.RemoveAnimationCompletedCallback(_animator, "Open", never));

            Assert.Equal(new[]
            {
                "Failed to remove animation completed callback: No AnimationEventListener component found",
                "Failed to remove animation completed callback: Callback not registered"
            }, _log.Lines);
        }

        [Fact]
        public void AMissingClipLogsItsName()
        {
            // Slide is not among the controller's clips, so adding fails and the logged message
            // names the requested clip.
            Assert.False(_animations.AddAnimationCompletedCallback(_animator, "Slide", Completed));

            Assert.Equal(new[] { "Failed to add animation completed callback: Unable to get animation clip named 'Slide'" }, _log.Lines);
        }
    }
}
