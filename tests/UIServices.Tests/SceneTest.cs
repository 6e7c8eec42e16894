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
        /// <summary>A RectTransform anchored and pivoted at its parent's lower left corner.</summary>
        protected static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height)
        {
            var rectTransform = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            rectTransform.SetParent(parent, false);
            rectTransform.anchorMin = rectTransform.anchorMax = rectTransform.pivot = Vector2.zero;
            rectTransform.anchoredPosition = new Vector2(x, y);
            rectTransform.sizeDelta = new Vector2(width, height);
            return rectTransform;
        }

        public void Dispose()
        {
            foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
