/*
 * Stand-in for the maker's coroutine service package: coroutines that yield the time at which
 * they want to go on, run by a behaviour that the engine's frame step updates.
 */
using System.Collections.Generic;
using CYDAVIK.CoroutineServices.V1.Core;
using CYDAVIK.CoroutineServices.V1.Interfaces;
using UnityEngine;

namespace CYDAVIK.CoroutineServices.V1.Interfaces
{
    public interface ICoroutineService
    {
        void RunCoroutine(IEnumerator<float> coroutine, Segment segment);

        void RunCoroutine(IEnumerator<float> coroutine);

        float WaitForSeconds(float seconds);
    }
}

namespace CYDAVIK.CoroutineServices.V1.Core
{
    /// <summary>The part of the frame a coroutine runs in.</summary>
    public enum Segment
    {
        DeltaTime
    }

    /// <summary>
    /// Runs a coroutine at once up to its first yield, then once a frame from the next frame on,
    /// holding it while the time it yielded has not come.
    /// </summary>
    public class CoroutineService : MonoBehaviour, ICoroutineService
    {
        private class Running
        {
            public IEnumerator<float> Coroutine;
            public float ResumeAt;
            public int LastFrame;
        }

        private readonly List<Running> _running = new List<Running>();

        public void RunCoroutine(IEnumerator<float> coroutine)
        {
            RunCoroutine(coroutine, Segment.DeltaTime);
        }

        public void RunCoroutine(IEnumerator<float> coroutine, Segment segment)
        {
            var running = new Running { Coroutine = coroutine };
            _running.Add(running);
            MoveNext(running);
        }

        public float WaitForSeconds(float seconds)
        {
            return Time.time + seconds;
        }

        private void Update()
        {
            foreach (Running running in _running.ToArray())
            {
                if (running.LastFrame != Time.frameCount && Time.time >= running.ResumeAt)
                {
                    MoveNext(running);
                }
            }
        }

        private void MoveNext(Running running)
        {
            running.LastFrame = Time.frameCount;
            if (running.Coroutine.MoveNext())
            {
                running.ResumeAt = running.Coroutine.Current;
            }
            else
            {
                _running.Remove(running);
            }
        }
    }
}
