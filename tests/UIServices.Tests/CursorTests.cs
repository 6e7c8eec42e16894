/*
 * Tests CursorResolver's registry of named cursors and defaults, CursorService's applying and
 * clearing of named cursors, and how the service tracks bound GameObjects and their custom
 * bindings. Tracking is checked as those objects are deactivated or destroyed. MakeCursor builds
 * cursor data whose 32 by 32 texture carries the given name, so assertions can tell which data or
 * applied texture they got by reading that name.
 */
using CYDAVIK.UIServices.V1.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace UIServices.Tests
{
    public class CursorTests : SceneTest
    {
        static CursorData MakeCursor(string name)
        {
            return new CursorData(new Texture2D(32, 32) { name = name }, new Vector2(1f, 2f), CursorMode.Auto);
        }

        [Fact]
        public void ResolverAddsReplacesGetsAndRemovesCursorsAndKeepsDefaults()
        {
            var resolver = new CursorResolver(null);
            // Adding under an existing name replaces the data, so the lookup returns the texture
            // named new.
            resolver.AddCursorData("hand", MakeCursor("old"));
            resolver.AddCursorData("hand", MakeCursor("new"));
            resolver.SetDefaultCursor("hand", CursorBindingType.Click);

            Assert.Equal("new", resolver.GetCursorData("hand").Texture.name);
            Assert.Equal("hand", resolver.GetDefaultCursor(CursorBindingType.Click));
            // Only the click default was set, so the drag default is null.
            Assert.Null(resolver.GetDefaultCursor(CursorBindingType.Drag));
            // RemoveCursorData returns the data it removed. A second removal of the same name
            // finds nothing and returns null.
            Assert.Equal("new", resolver.RemoveCursorData("hand").Texture.name);
            Assert.Null(resolver.GetCursorData("hand"));
            Assert.Null(resolver.RemoveCursorData("hand"));
        }

        [Fact]
        public void AnEmptyCursorNameIsIgnored()
        {
            var resolver = new CursorResolver(null);
            // An empty name is dropped by both parts: the resolver stores nothing under it and the
            // service leaves no cursor active.
            resolver.AddCursorData("", MakeCursor("empty"));
            var service = new CursorService(resolver);
            service.SetCursor("");

            Assert.Null(resolver.GetCursorData(""));
            Assert.Null(service.ActiveCursorName);
        }

        [Fact]
        public void ServiceAppliesANamedCursorIgnoresAnUnknownOneAndClears()
        {
            var resolver = new CursorResolver(null);
            resolver.AddCursorData("hand", MakeCursor("hand"));
            var service = new CursorService(resolver);

            service.SetCursor("hand");
            Assert.Equal("hand", Cursor.appliedTexture.name);
            // An unknown name leaves the previous cursor in place, both as the active name and as
            // the applied texture.
            service.SetCursor("missing");
            Assert.Equal("hand", service.ActiveCursorName);
            Assert.Equal("hand", Cursor.appliedTexture.name);
            // Going back to the default clears the active name and applies a null texture.
            service.SetDefaultCursor();
            Assert.Null(service.ActiveCursorName);
            Assert.Null(Cursor.appliedTexture);
        }

        [Fact]
        public void ActiveBindingFollowsTheBoundObjectsAndADestroyedOneIsUnbound()
        {
            var service = new CursorService(new CursorResolver(null));
            var panel = new GameObject("Panel");
            var button = new GameObject("Button");
            // Bind tracks the panel with no custom cursor, while BindCustomCursor tracks the
            // button with a click binding. The toggles below show HasActiveBinding stays true
            // while either tracked object is active and turns false only when both are inactive.
            service.Bind(panel);
            service.BindCustomCursor(button, new CursorBinding("hand", CursorBindingType.Click));

            panel.SetActive(false);
            Assert.True(service.HasActiveBinding);
            button.SetActive(false);
            Assert.False(service.HasActiveBinding);
            button.SetActive(true);
            Assert.True(service.HasActiveBinding);
            Assert.Equal("hand", service.GetCustomBinding(button, CursorBindingType.Click).Name);
            // Custom bindings are looked up per binding type, so the button has a click binding
            // but no hover one.
            Assert.Null(service.GetCustomBinding(button, CursorBindingType.Hover));

            // Binding put a DestructableDispatcher on the button. Destroying the GameObject marks
            // that dispatcher destroyed, and the service drops the button.
            DestructableDispatcher dispatcher = button.GetComponent<DestructableDispatcher>();
            Object.Destroy(button);
            Assert.True(dispatcher.IsDestroyed);
            Assert.False(service.HasBinding(button));
        }

        [Fact]
        public void UnbindingTheLastCustomBindingKeepsTheDefaultBindingTracked()
        {
            var service = new CursorService(new CursorResolver(null));
            var button = new GameObject("Button");
            var click = new CursorBinding("hand", CursorBindingType.Click);
            service.Bind(button);
            service.BindCustomCursor(button, click);
            service.UnbindCustomCursor(button, click);

            // The earlier plain Bind keeps the button tracked after its only custom binding is
            // removed. Once the button is inactive, nothing tracked is active.
            Assert.True(service.HasBinding(button));
            Assert.Null(service.GetCustomBinding(button, CursorBindingType.Click));
            button.SetActive(false);
            Assert.False(service.HasActiveBinding);
        }

        [Fact]
        public void DestroyingTheDispatcherUnbindsItsObject()
        {
            var service = new CursorService(new CursorResolver(null));
            var button = new GameObject("Button");
            service.Bind(button);

            // Only the dispatcher component is destroyed, so the GameObject still exists, as its
            // implicit bool check shows, yet the service no longer tracks it.
            Object.Destroy(button.GetComponent<DestructableDispatcher>());

            Assert.True(button);
            Assert.False(service.HasBinding(button));
        }
    }
}
