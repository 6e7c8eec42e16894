/*
 * Plays a game's part for each of the library's jobs: it makes GameObjects, wires the library's
 * classes, steps the engine's frames and prints what each job returns.
 */
using System;
using CYDAVIK.LogServices.Interfaces.V1.Interfaces;
using CYDAVIK.LogServices.V1.Core;
using CYDAVIK.UIServices.V1.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        static readonly ILogService Log = new ConsoleLogService();

        public static void Main()
        {
            Cursors();
        }

        static CursorData MakeCursor(string name, int size, float hotSpotX, float hotSpotY)
        {
            return new CursorData(new Texture2D(size, size) { name = name }, new Vector2(hotSpotX, hotSpotY), CursorMode.Auto);
        }

        static string Shown()
        {
            return Cursor.appliedTexture != null ? Cursor.appliedTexture.name + " at " + Cursor.appliedHotSpot : "the system cursor";
        }

        static void Cursors()
        {
            Console.WriteLine("== Cursors (jobs 1-3)");
            var resolver = new CursorResolver(Log);
            resolver.AddCursorData("pointer", MakeCursor("pointer-32", 32, 0f, 0f));
            resolver.AddCursorData("hand", MakeCursor("hand-32", 32, 8f, 2f));
            resolver.AddCursorData("hand", MakeCursor("hand-48", 48, 12f, 3f));
            Console.WriteLine("hand after replacing: " + resolver.GetCursorData("hand").Texture.name);
            resolver.AddCursorData("grab", MakeCursor("grab-32", 32, 16f, 16f));
            Console.WriteLine("removed: " + resolver.RemoveCursorData("grab").Texture.name + "; grab now found: " + (resolver.GetCursorData("grab") != null));
            resolver.SetDefaultCursor("pointer", CursorBindingType.Hover);
            resolver.SetDefaultCursor("hand", CursorBindingType.Click);
            foreach (CursorBindingType type in new[] { CursorBindingType.Hover, CursorBindingType.Click, CursorBindingType.Drag })
            {
                Console.WriteLine("default for " + type + ": " + (resolver.GetDefaultCursor(type) ?? "(none)"));
            }

            var service = new CursorService(resolver);
            service.SetCursor("hand");
            Console.WriteLine("SetCursor(hand): " + Shown());
            service.SetCursor("missing");
            Console.WriteLine("SetCursor(missing): " + Shown());
            service.SetDefaultCursor();
            Console.WriteLine("SetDefaultCursor(): " + Shown());

            var panel = new GameObject("Panel");
            var button = new GameObject("Button");
            service.Bind(panel);
            service.BindCustomCursor(button, new CursorBinding("hand", CursorBindingType.Click));
            Console.WriteLine("bound Panel and Button, HasActiveBinding: " + service.HasActiveBinding);
            panel.SetActive(false);
            Console.WriteLine("Panel inactive, HasActiveBinding: " + service.HasActiveBinding);
            button.SetActive(false);
            Console.WriteLine("Button inactive too, HasActiveBinding: " + service.HasActiveBinding);
            button.SetActive(true);
            Console.WriteLine("Button active again, HasActiveBinding: " + service.HasActiveBinding);
            Object.Destroy(button);
            Console.WriteLine("Button destroyed, HasBinding(Button): " + service.HasBinding(button));
        }
    }
}
