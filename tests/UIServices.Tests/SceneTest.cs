using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state (objects, screen, input, cursor) is shared, as in a running game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIServices.Tests
{
    /// <summary>Clears the scene after each test, as loading a new scene would.</summary>
    public abstract class SceneTest : IDisposable
    {
        public void Dispose()
        {
            foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
