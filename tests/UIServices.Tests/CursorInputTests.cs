/*
 * Drives CursorInputService frame by frame with simulated mouse input over a small UI hierarchy
 * and checks which cursor texture ends up applied. The constructor registers four cursors whose
 * texture names equal their cursor names and makes pointer and press the default hover and click
 * cursors. It binds link for hover and grab for drag on the button. It then resolves the input
 * service from a container that also supplies the cursor service, the resolver and the sorting
 * strategy.
 */
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.UIServices.V1.Core;
using CYDAVIK.UIServices.V1.Interfaces;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

namespace UIServices.Tests
{
    public class CursorInputTests : SceneTest
    {
        readonly CursorService _service;
        readonly CursorInputService _input;
        readonly GameObject _button;

        public CursorInputTests()
        {
            var resolver = new CursorResolver(null);
            foreach (string name in new[] { "pointer", "press", "link", "grab" })
            {
                resolver.AddCursorData(name, new CursorData(new Texture2D(32, 32) { name = name }, Vector2.zero, CursorMode.Auto));
            }
            resolver.SetDefaultCursor("pointer", CursorBindingType.Hover);
            resolver.SetDefaultCursor("press", CursorBindingType.Click);
            _service = new CursorService(resolver);

            new GameObject("EventSystem").AddComponent<EventSystem>();
            // The canvas spans 800 by 600 and holds the button, which holds the label; only the
            // button gets custom bindings.
            RectTransform canvas = Rect("Canvas", null, 0f, 0f, 800f, 600f);
            _button = Rect("Button", canvas, 100f, 100f, 200f, 50f).gameObject;
            Rect("Label", _button.transform, 10f, 5f, 100f, 40f);
            _service.BindCustomCursor(_button, new CursorBinding("link", CursorBindingType.Hover));
            _service.BindCustomCursor(_button, new CursorBinding("grab", CursorBindingType.Drag));

            IContainer container = new Container();
            container.Bind<ICursorService>(_service);
            container.Bind<ICursorResolver>(resolver);
            container.Bind<ICursorSortingStrategy, CursorSortingStrategy>();
            _input = container.ResolveWithCategory<CursorInputService>(new GameObject("Input"), null);
        }

        /// <summary>
        /// Sets the mouse position and button 0, advances the player loop one step, then reads back
        /// the applied texture's name. A null result means no cursor texture is applied.
        /// </summary>
        static string Frame(float x, float y, bool pressed)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.SetMouseButton(0, pressed);
            PlayerLoop.Step();
            return Cursor.appliedTexture != null ? Cursor.appliedTexture.name : null;
        }

        [Fact]
        public void ThePointerOverABoundButtonsLabelAppliesItsHoverCursor()
        {
            // The test expects this point to resolve to the button's hover binding, link, rather
            // than the default hover cursor, pointer.
            Assert.Equal("link", Frame(150f, 120f, false));
        }

        [Fact]
        public void APressIsClickAndMovingWhileHeldIsDragUntilRelease()
        {
            Frame(150f, 120f, false);
            // The button binds no click cursor, so pressing falls back to the resolver's default
            // click cursor, press.
            Assert.Equal("press", Frame(150f, 120f, true));
            // Moving ten pixels with the button held turns the gesture into a drag, which uses the
            // button's grab binding. Holding still afterwards keeps the drag, and releasing
            // returns to the hover binding.
            Assert.Equal("grab", Frame(160f, 120f, true));
            Assert.Equal("grab", Frame(160f, 120f, true));
            Assert.Equal("link", Frame(160f, 120f, false));
        }

        [Fact]
        public void ATopmostHitWithNoBoundParentAppliesTheDefaultCursor()
        {
            Frame(150f, 120f, false);
            // Overlay is added last under the canvas and covers all of it. Neither it nor the
            // canvas carries a binding.
            Rect("Overlay", _button.transform.parent, 0f, 0f, 800f, 600f);

            // Both checks expect null rather than the default hover cursor, pointer. Falling back
            // to the default here clears both the applied texture and the active name.
            Assert.Null(Frame(150f, 121f, false));
            Assert.Null(_service.ActiveCursorName);
        }

        [Fact]
        public void WhileDisabledTheCursorStays()
        {
            // The first frame lies outside the button. The later null shows that, once disabled,
            // the service applies neither the press nor the hover over the button.
            Frame(700f, 500f, false);
            _input.SetEnabled(false);

            Assert.Null(Frame(150f, 120f, true));
        }

        [Fact]
        public void WithNoEventSystemNothingIsHitUntilASceneBringsOne()
        {
            // The cursor set directly here is replaced on the next frame while no EventSystem
            // exists, so a missing EventSystem yields the cleared default.
            _service.SetCursor("grab");
            Object.Destroy(EventSystem.current.gameObject);

            Assert.Null(Frame(150f, 120f, false));
            // The new EventSystem is picked up on the following frame without any call to the
            // service.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Assert.Equal("link", Frame(150f, 121f, false));
        }

        [Fact]
        public void TheSortingStrategyListsEachHitOnceByDescendingSortingOrderThenDepth()
        {
            GameObject label = _button.transform.GetChild(0).gameObject;
            // Canvas and Button share sortingOrder 1 and come first, with Canvas ahead because its
            // depth 2 exceeds Button's 1. Label's sortingOrder 0 puts it last despite the largest
            // depth.
            var hits = new[]
            {
                new RaycastResult { gameObject = label, depth = 3, sortingOrder = 0 },
                new RaycastResult { gameObject = _button, depth = 1, sortingOrder = 1 },
                new RaycastResult { gameObject = _button.transform.parent.gameObject, depth = 2, sortingOrder = 1 },
            };

            Assert.Equal(new[] { "Canvas", "Button", "Label" }, new CursorSortingStrategy().Sort(hits).Select(h => h.gameObject.name));
        }
    }
}
