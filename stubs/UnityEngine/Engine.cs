/*
 * Stand-in for the Unity engine's player loop, time, cursor, input device, screen, console and
 * script attributes. The device's part (where the pointer is, which button is held, the screen's
 * resolution and dpi) is set by the game's stand-in, the example or a test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame: Start once, then Update, then LateUpdate, for each enabled behaviour on
    /// an active GameObject. An exception thrown by one of them ends the frame and reaches the caller.
    /// </summary>
    public static class PlayerLoop
    {
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.time += deltaTime;
            List<Behaviour> behaviours = GameObject.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour behaviour in behaviours.Where(b => !b._started))
            {
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour._started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (Behaviour behaviour in behaviours)
                {
                    if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.Send(message);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum CursorMode
    {
        Auto = 0
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    /// <summary>The engine's cursor keeps what was applied last, so that a game can show it.</summary>
    public static class Cursor
    {
        public static Texture2D appliedTexture { get; private set; }
        public static Vector2 appliedHotSpot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            appliedTexture = texture;
            appliedHotSpot = hotspot;
        }
    }

    /// <summary>The input device: the game's stand-in moves the pointer and presses its buttons.</summary>
    public static class Input
    {
        private static readonly HashSet<int> _buttonsHeld = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return _buttonsHeld.Contains(button);
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held)
            {
                _buttonsHeld.Add(button);
            }
            else
            {
                _buttonsHeld.Remove(button);
            }
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    /// <summary>
    /// The device's screen. Setting a portrait orientation while it is wider than tall, or a
    /// landscape one while it is taller than wide, turns it: width and height swap. AutoRotation
    /// leaves it as it is, since the stand-in device is not turned by hand.
    /// </summary>
    public static class Screen
    {
        private static ScreenOrientation _orientation = ScreenOrientation.LandscapeLeft;

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; set; } = 96f;

        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;

        public static ScreenOrientation orientation
        {
            get { return _orientation; }
            set
            {
                if (value == ScreenOrientation.AutoRotation)
                {
                    return;
                }
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                if (portrait ? width > height : height > width)
                {
                    (width, height) = (height, width);
                }
                _orientation = value;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        /// <summary>The stand-in exists only while a game runs it.</summary>
        public static bool isPlaying
        {
            get { return true; }
        }
    }

    /// <summary>The engine's console, which is the process's standard output here.</summary>
    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    /// <summary>Named by the library's using directives; it calls none of its members.</summary>
    public static class Random
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
