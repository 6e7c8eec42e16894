/*
 * Plays a game's part for each of the library's jobs: it makes GameObjects, wires the library's
 * classes, steps the engine's frames and prints what each job returns.
 */
using System;
using System.Linq;
using CYDAVIK.CoroutineServices.V1.Core;
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.LogServices.Interfaces.V1.Interfaces;
using CYDAVIK.LogServices.V1.Core;
using CYDAVIK.UIServices.V1.Components;
using CYDAVIK.UIServices.V1.Core;
using CYDAVIK.UIServices.V1.Exceptions;
using CYDAVIK.UIServices.V1.Interfaces;
using CYDAVIK.UIServices.V1.Interfaces.Components.PooledScrollRect;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Sections run in a fixed order and share the engine's frame counter, because every
    /// PlayerLoop.Step advances it, so the frame numbers that later sections print depend on how
    /// many steps the earlier ones took.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One console logger goes to the cursor resolver, the views container and the animation
        /// service, so all of their log output lands in the console.
        /// </summary>
        static readonly ILogService Log = new ConsoleLogService();

        public static void Main()
        {
            // The cursor service built here is reused by the pointer section, still holding its
            // bindings to Panel and the destroyed Button, so these two calls must stay in this
            // order.
            CursorService cursorService = Cursors();
            Views();
            CursorUnderPointer(cursorService);
            Animations();
            Screens();
            Grid();
            PooledList();
            UIEvents();
        }

        static CursorData MakeCursor(string name, int size, float hotSpotX, float hotSpotY)
        {
            // Each texture gets its own name so that Shown can print which cursor is applied. The
            // hot spot is passed through as given.
            return new CursorData(new Texture2D(size, size) { name = name }, new Vector2(hotSpotX, hotSpotY), CursorMode.Auto);
        }

        static string Shown()
        {
            // Reads the engine's applied cursor rather than the service's state, so it reports
            // what actually reached Cursor. A null texture prints as the system cursor.
            return Cursor.appliedTexture != null ? Cursor.appliedTexture.name + " at " + Cursor.appliedHotSpot : "the system cursor";
        }

        static CursorService Cursors()
        {
            Console.WriteLine("== Cursors (jobs 1-3)");
            var resolver = new CursorResolver(Log);
            resolver.AddCursorData("pointer", MakeCursor("pointer-32", 32, 0f, 0f));
            resolver.AddCursorData("hand", MakeCursor("hand-32", 32, 8f, 2f));
            // Adds a second entry under the same key "hand", and the following print shows which
            // of the two textures the resolver keeps.
            resolver.AddCursorData("hand", MakeCursor("hand-48", 48, 12f, 3f));
            Console.WriteLine("hand after replacing: " + resolver.GetCursorData("hand").Texture.name);
            resolver.AddCursorData("grab", MakeCursor("grab-32", 32, 16f, 16f));
            // Prints the texture of the entry that was removed, then checks whether a lookup for
            // "grab" still finds anything.
            Console.WriteLine("removed: " + resolver.RemoveCursorData("grab").Texture.name + "; grab now found: " + (resolver.GetCursorData("grab") != null));
            resolver.SetDefaultCursor("pointer", CursorBindingType.Hover);
            resolver.SetDefaultCursor("hand", CursorBindingType.Click);
            // Drag has no default set above, so it exercises the "(none)" branch taken when
            // GetDefaultCursor returns null.
            foreach (CursorBindingType type in new[] { CursorBindingType.Hover, CursorBindingType.Click, CursorBindingType.Drag })
            {
                Console.WriteLine("default for " + type + ": " + (resolver.GetDefaultCursor(type) ?? "(none)"));
            }

            var service = new CursorService(resolver);
            service.SetCursor("hand");
            Console.WriteLine("SetCursor(hand): " + Shown());
            // No cursor named "missing" was ever added, so this print shows what stays applied
            // after an unknown name.
            service.SetCursor("missing");
            Console.WriteLine("SetCursor(missing): " + Shown());
            service.SetDefaultCursor();
            Console.WriteLine("SetDefaultCursor(): " + Shown());

            var panel = new GameObject("Panel");
            var button = new GameObject("Button");
            // Panel gets a plain Bind and Button a custom Click binding. The steps below
            // deactivate, reactivate and destroy them one at a time, so each HasActiveBinding
            // print isolates a single change.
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
            return service;
        }

        /// <summary>
        /// Prints the controller, its view and every child reference the view declares, so the
        /// Create variants below can be compared field by field.
        /// </summary>
        static void PrintShop(string how, ShopController controller)
        {
            ShopView view = controller.ShopView;
            Console.WriteLine(how + ": " + controller.GetType().Name + " on " + view.name + ", config " + controller.Config.Currency);
            Console.WriteLine("  Header: " + view.Header.name + "; Title: " + view.Title.text + "; Badge: " + view.Badge.Count
                + "; BadgeController: " + view.BadgeController.GetType().Name + " on " + view.BadgeController.name);
            Console.WriteLine("  Items: " + string.Join(", ", view.Items.Select(i => i.name))
                + "; ItemLabels: " + string.Join(", ", view.ItemLabels.Select(l => l.text)) + "; Footer: " + view.Footer.text);
        }

        static void Views()
        {
            Console.WriteLine();
            Console.WriteLine("== Views (jobs 9-11)");
            // This container belongs to this section only. The cursor section's container is never
            // involved.
            IContainer container = new Container();
            var injector = new ViewInjector();
            // The injector, logger and gold ShopConfig are bound before the factory is resolved.
            // The container builds the factory through its largest constructor and fills its
            // [Inject] members from whatever is bound at that moment.
            container.Bind<IViewInjector>(injector);
            container.Bind<ILogService>(Log);
            // Binds under the inferred type ShopConfig with no category. This container therefore
            // hands this one gold instance to every ShopConfig request it resolves.
            container.Bind(new ShopConfig { Currency = "gold" });
            // The null GameObject only works while nothing resolved on this path is a Component,
            // since the container would call GetComponent on it.
            var factory = container.ResolveWithCategory<ViewFactory>(null, null);
            container.Bind<IViewFactory>(factory);
            // GetContext creates the ShopContext on first use and caches it statically. Its own
            // container receives the gems config, which the scoped create below contrasts with
            // gold.
            Context.GetContext(typeof(ShopContext)).Container.Bind(new ShopConfig { Currency = "gems" });

            // One rule is registered for all views and one only for ShopView, so the printed rule
            // lines show which rules reach a ShopView.
            injector.AddInjectionRule(new LogRule("global"));
            injector.AddInjectionRule<ShopView>(new LogRule("ShopView's"));
            var strategy = new ShopViewStrategy();
            factory.AddViewStrategy(strategy);
            factory.Link<ShopController, ShopView>();
            factory.Link<BadgeController, BadgeView>();
            // The strategy builds both Header/Title and WideTitle, so the wide-category create
            // below has the other title to find.
            factory.SetInjectConfig<ShopView>("Header/Title", "WideTitle", "wide");

            ShopController shop = factory.Create<ShopController>();
            PrintShop("Create through the strategy", shop);
            PrintShop("Create with view category wide", factory.Create<ShopController>(null, "wide"));
            // strategy.Create returns the shop hierarchy with no ShopView on it, so this variant
            // hands the factory a bare GameObject.
            PrintShop("Create on an existing GameObject", factory.Create<ShopController>(strategy.Create(typeof(ShopView), null)));
            // Here the ShopView component is added by hand first, so the factory receives a ready
            // view instead of a bare GameObject.
            ShopView existingView = strategy.Create(typeof(ShopView), null).AddComponent<ShopView>();
            PrintShop("Create for an existing view", factory.Create<ShopController, ShopView>(existingView));

            // ScopedShopController inherits everything from ShopController, so the link and its
            // Scoped call are the only differences from the plain create.
            factory.Link<ScopedShopController, ShopView>().Scoped<ShopContext>();
            PrintShop("Create scoped to ShopContext", factory.Create<ScopedShopController>());

            try
            {
                // UnlinkedController is never linked. The handler prints the controller type and
                // the categories "admin" and "wide" that the exception carries.
                factory.Create<UnlinkedController>("admin", "wide");
            }
            catch (MissingViewControllerLinkException e)
            {
                Console.WriteLine("Create<UnlinkedController>: " + e.GetType().Name + " for " + e.ViewControllerType.Name
                    + ", controller category " + e.ViewControllerCategory + ", view category " + e.ViewCategory);
            }

            // Only the first shop is destroyed. ShopController.OnViewDestroy prints a line, so the
            // output shows whether destroying the GameObject reaches the controller.
            Object.Destroy(shop.gameObject);
        }

        /// <summary>
        /// Anchors and pivot at zero make anchoredPosition the lower-left corner relative to the
        /// parent's lower-left, and make sizeDelta the exact size. Passing false to SetParent keeps
        /// those local values as given; a null parent makes a root.
        /// </summary>
        static RectTransform MakeRect(string name, Transform parent, float x, float y, float width, float height)
        {
            var gameObject = new GameObject(name, typeof(RectTransform));
            var rectTransform = (RectTransform)gameObject.transform;
            rectTransform.SetParent(parent, false);
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.zero;
            rectTransform.pivot = Vector2.zero;
            rectTransform.anchoredPosition = new Vector2(x, y);
            rectTransform.sizeDelta = new Vector2(width, height);
            return rectTransform;
        }

        /// <summary>
        /// Sets this frame's mouse position and left button, steps the loop once, then prints the
        /// new frame number and the applied cursor, so each call is one frame of input.
        /// </summary>
        static void Frame(string what, float x, float y, bool pressed)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.SetMouseButton(0, pressed);
            PlayerLoop.Step();
            Console.WriteLine("frame " + Time.frameCount + ", " + what + ": " + Shown());
        }

        static void CursorUnderPointer(CursorService service)
        {
            Console.WriteLine();
            Console.WriteLine("== Cursor under the pointer (job 4)");
            service.CursorResolver.AddCursorData("link", MakeCursor("link-32", 32, 6f, 0f));
            service.CursorResolver.AddCursorData("grab", MakeCursor("grab-32", 32, 16f, 16f));
            // The EventSystem and the Canvas give pointer events something to run against.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            RectTransform canvas = MakeRect("Canvas", null, 0f, 0f, 800f, 600f);
            canvas.gameObject.AddComponent<Canvas>();
            // With MakeRect's zero anchors, Button spans x 100–300 and y 100–150, its Label spans
            // x 110–290 and y 105–145, and Icon spans x 400–450 and y 100–150.
            RectTransform button = MakeRect("Button", canvas, 100f, 100f, 200f, 50f);
            MakeRect("Label", button, 10f, 5f, 180f, 40f);
            RectTransform icon = MakeRect("Icon", canvas, 400f, 100f, 50f, 50f);
            // Button carries two custom bindings, Hover and Drag, on one GameObject, while Icon
            // only gets the plain Bind.
            service.BindCustomCursor(button.gameObject, new CursorBinding("link", CursorBindingType.Hover));
            service.BindCustomCursor(button.gameObject, new CursorBinding("grab", CursorBindingType.Drag));
            service.Bind(icon.gameObject);

            IContainer container = new Container();
            container.Bind<ICursorService>(service);
            container.Bind<ICursorResolver>(service.CursorResolver);
            // The sorting strategy is bound as a type, so the container constructs a new one
            // whenever it is requested.
            container.Bind<ICursorSortingStrategy, CursorSortingStrategy>();
            // For a Component type the container reuses one already on the new GameObject or adds
            // it, then fills its [Inject] members from the three bindings above.
            var input = container.ResolveWithCategory<CursorInputService>(new GameObject("CursorInput"), null);

            // The point 150,120 lies inside both Label and Button, so this frame checks how a hit
            // on the unbound child Label is treated.
            Frame("over the Button's Label", 150f, 120f, false);
            Frame("pressed there", 150f, 120f, true);
            // The point 170,125 is still inside the Label while the button stays held, which makes
            // this the drag case.
            Frame("moved while pressed", 170f, 125f, true);
            // The point 700,500 is inside the Canvas but outside both Button and Icon.
            Frame("released over no bound object", 700f, 500f, false);
            // The point 420,120 lies inside Icon, which only has the plain binding.
            Frame("over the Icon (no custom binding)", 420f, 120f, false);
            // After disabling, the pointer returns to the first frame's spot over the Label, for
            // direct comparison.
            input.SetEnabled(false);
            Frame("SetEnabled(false), moved over the Label", 150f, 120f, false);
        }

        /// <summary>The game's door, whose methods are its animation callbacks.</summary>
        class Door
        {
            public void Opening()
            {
                Console.WriteLine("  callback ran: Open started");
            }

            public void Opened()
            {
                Console.WriteLine("  callback ran: Open completed");
            }

            public void Closed()
            {
                Console.WriteLine("  callback ran: Close completed");
            }
        }

        static void Animations()
        {
            Console.WriteLine();
            Console.WriteLine("== Animation callbacks (job 5)");
            // The clips and the Toggle trigger are set on the controller by hand. Slam and Slide,
            // used below, name neither a trigger nor a clip.
            var open = new AnimationClip { name = "Open", length = 0.5f };
            var close = new AnimationClip { name = "Close", length = 0.25f };
            Animator animator = new GameObject("Door").AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = new[] { open, close },
                parameters = new[] { new AnimatorControllerParameter { name = "Toggle", type = AnimatorControllerParameterType.Trigger } }
            };
            var animations = new AnimationService(Log);
            Console.WriteLine("IsValidAnimationTrigger(Toggle): " + animations.IsValidAnimationTrigger(animator, "Toggle")
                + "; IsValidAnimationTrigger(Slam): " + animations.IsValidAnimationTrigger(animator, "Slam"));
            AnimationClip clip = animations.GetAnimationClip(animator, "Close");
            Console.WriteLine("GetAnimationClip(Close): " + clip.name + ", " + clip.length + " s");

            var door = new Door();
            // Each Add prints its return value. The final Add, on Slide, targets a clip the
            // controller does not have.
            Console.WriteLine("AddAnimationCompletedCallback(Open): " + animations.AddAnimationCompletedCallback(animator, "Open", door.Opened));
            Console.WriteLine("AddAnimationStartedCallback(Open): " + animations.AddAnimationStartedCallback(animator, "Open", door.Opening));
            Console.WriteLine("AddAnimationCompletedCallback(Close): " + animations.AddAnimationCompletedCallback(animator, "Close", door.Closed));
            Console.WriteLine("Play(Open), then Play(Close):");
            animator.Play("Open");
            // Open and Close are played back to back, so the callback lines printed here show what
            // each play triggers.
            animator.Play("Close");
            // door.Opened creates a new delegate here, but delegates with the same target and
            // method compare equal, so it can match the one added earlier.
            Console.WriteLine("RemoveAnimationCompletedCallback(Open): " + animations.RemoveAnimationCompletedCallback(animator, "Open", door.Opened));
            Console.WriteLine("Play(Open):");
            // Open replays after its completed callback is removed, while its started callback is
            // still registered.
            animator.Play("Open");
            Console.WriteLine("AddAnimationStartedCallback(Slide): " + animations.AddAnimationStartedCallback(animator, "Slide", door.Opening));
        }

        /// <summary>
        /// Applies the resolution, dpi and orientation, then prints what the screen service
        /// reports. For reference, the phone's diagonal is about 2203 pixels, near 5.0 inches at
        /// 440 dpi. The tablet's is 2560 pixels, near 9.7 inches at 264 dpi, and the desktop's is
        /// about 2203 pixels, near 22.9 inches at 96 dpi.
        /// </summary>
        static void Device(ScreenService screen, string name, int width, int height, float dpi, ScreenOrientation orientation)
        {
            Screen.SetResolution(width, height, true);
            Screen.dpi = dpi;
            Screen.orientation = orientation;
            Console.WriteLine(name + " " + width + "x" + height + " at " + dpi + " dpi: " + screen.GetScreenSizeInInches() + " inches, "
                + screen.GetDotsPerInch() + " dots per inch, pixel density " + screen.GetPixelDensity().ToString("0.####")
                + ", form " + screen.GetDeviceForm().Name + ", quality " + screen.GetDeviceQuality().Name);
        }

        static void Screens()
        {
            Console.WriteLine();
            Console.WriteLine("== Screen metrics, orientation and changes (jobs 6-8)");
            // The coroutine service is a component, so it advances from its Update as the loop
            // steps. The screen service receives it through its constructor.
            var coroutines = new GameObject("Coroutines").AddComponent<CoroutineService>();
            var screen = new ScreenService(coroutines, new DeviceOrientationDataFactory());
            // Forms and qualities are registered before any Device call, since every print asks
            // the service to classify the current screen.
            screen.AddDeviceForm(new DeviceFormFactor(DeviceFormNames.Desktop, 40f));
            screen.AddDeviceForm(new DeviceFormFactor(DeviceFormNames.Phone, 7f));
            screen.AddDeviceForm(new DeviceFormFactor(DeviceFormNames.Tablet, 13f));
            screen.AddDeviceQuality(new DeviceQuality(DeviceQualityNames.SD, 0.05f));
            screen.AddDeviceQuality(new DeviceQuality(DeviceQualityNames.HD, 0.1f));
            screen.AddDeviceQuality(new DeviceQuality(DeviceQualityNames.HD2X, 0.2f));
            screen.AddDeviceQuality(new DeviceQuality(DeviceQualityNames.HD3X, 0.3f));
            Device(screen, "phone", 1080, 1920, 440f, ScreenOrientation.Portrait);
            Device(screen, "tablet", 2048, 1536, 264f, ScreenOrientation.LandscapeLeft);
            Device(screen, "desktop", 1920, 1080, 96f, ScreenOrientation.LandscapeLeft);

            screen.AspectRatioChanged += (sender, e) => Console.WriteLine("  AspectRatioChanged");
            screen.ScreenSizeChanged += (sender, e) => Console.WriteLine("  ScreenSizeChanged");
            // One step with the handlers attached and the desktop size still set, before any of
            // the size changes below.
            PlayerLoop.Step();
            // 1280x720 comes twice and then 1280x1024. The repeat leaves the size unchanged for a
            // frame, and the last entry changes the aspect from 16:9 to 5:4 while keeping the
            // width.
            foreach (var size in new[] { (1280, 720), (1280, 720), (1280, 1024) })
            {
                Screen.SetResolution(size.Item1, size.Item2, true);
                // Prints frameCount + 1 because the Step that follows is what advances to that
                // frame.
                Console.WriteLine("frame " + (Time.frameCount + 1) + " at " + size.Item1 + "x" + size.Item2 + ":");
                PlayerLoop.Step();
            }

            Screen.SetResolution(1920, 1080, true);
            Console.WriteLine("frame " + (Time.frameCount + 1) + " at 1920x1080:");
            PlayerLoop.Step();
            Console.WriteLine("from " + Screen.orientation + ", SetDeviceOrientationData(CreateVerticalOnly()):");
            bool completed = false;
            // onComplete only sets a flag, so each of the four frames below prints whether it has
            // run yet, alongside the orientation data.
            screen.SetDeviceOrientationData(new DeviceOrientationDataFactory().CreateVerticalOnly(), () => completed = true);
            for (int i = 0; i < 4; i++)
            {
                Console.WriteLine("frame " + (Time.frameCount + 1) + ":");
                PlayerLoop.Step();
                var data = screen.GetDeviceOrientationData();
                Console.WriteLine("  " + data.Orientation + " " + Screen.width + "x" + Screen.height
                    + ", autorotate left " + data.AutoRotateLeft + " right " + data.AutoRotateRight + " top " + data.AutoRotateTop
                    + " bottom " + data.AutoRotateBottom + ", onComplete ran: " + completed);
            }
        }

        static void Grid()
        {
            Console.WriteLine();
            Console.WriteLine("== Grid layout (job 12)");
            RectTransform group = MakeRect("Grid", null, 0f, 0f, 300f, 200f);
            var grid = group.gameObject.AddComponent<FlexibleGridLayoutGroup>();
            // 300x200 with padding 10 and spacing 5 leaves 300-20-10 = 270 by 200-20-5 = 175 for
            // cells, which is 90 by 87.5 each if split evenly over 3 columns and 2 rows.
            grid.numColumns = 3;
            grid.numRows = 2;
            grid.padding = new RectOffset(10, 10, 10, 10);
            grid.spacing = new Vector2(5f, 5f);
            grid.startCorner = FlexibleGridLayoutGroup.Corner.UpperRight;
            grid.startAxis = FlexibleGridLayoutGroup.Axis.Vertical;
            // Five cells fill six slots, so one slot stays empty and shows where the fill order
            // ends.
            for (int i = 0; i < 5; i++)
            {
                MakeRect("Cell" + i, group, 0f, 0f, 10f, 10f);
            }
            // No layout rebuild runs here, so both calculations and then both set passes are
            // called by hand before the cells are read.
            grid.CalculateLayoutInputHorizontal();
            grid.CalculateLayoutInputVertical();
            grid.SetLayoutHorizontal();
            grid.SetLayoutVertical();
            Console.WriteLine("300x200, 3 columns by 2 rows, padding 10, spacing 5, from the upper right, vertical first:");
            foreach (RectTransform cell in group)
            {
                Console.WriteLine("  " + cell.name + ": left " + cell.offsetMin.x + ", top " + -cell.offsetMax.y + ", size " + cell.rect.size);
            }
        }

        /// <summary>The game's list model and item mutator: each item shows the index it stands for.</summary>
        class NumberList : IPooledScrollRectDataModelProvider, IPooledScrollRectItemMutator
        {
            public int NumItems { get; set; }

            /// <summary>
            /// Indices outside 0 to NumItems-1 are refused with false and leave the item untouched.
            /// Valid ones get their index written as the label text.
            /// </summary>
            public bool MutateItem(GameObject item, int index)
            {
                if (index < 0 || index >= NumItems)
                {
                    return false;
                }
                item.GetComponent<Label>().text = index.ToString();
                return true;
            }
        }

        static PooledScrollRect MakeList(string name, RectTransform itemPrefab, bool bothWays)
        {
            RectTransform root = MakeRect(name, null, 0f, 0f, 200f, 300f);
            var scroll = root.gameObject.AddComponent<ScrollRect>();
            // Horizontal scrolling is on only when bothWays is true. Vertical stays at the
            // ScrollRect default.
            scroll.horizontal = bothWays;
            // The viewport's anchorMin of zero from MakeRect, its anchorMax of one and a zero
            // sizeDelta stretch it to the root's 200 by 300. Its pivot and the content's pivot sit
            // at the top.
            scroll.viewport = MakeRect("Viewport", root, 0f, 0f, 0f, 0f);
            scroll.viewport.anchorMax = Vector2.one;
            scroll.viewport.pivot = Vector2.up;
            scroll.content = MakeRect("Content", scroll.viewport, 0f, 0f, 0f, 0f);
            scroll.content.pivot = Vector2.up;
            var list = root.gameObject.AddComponent<PooledScrollRect>();
            list.ItemPrefab = itemPrefab;
            list.ItemSpacing = 5f;
            return list;
        }

        static string Indices(PooledScrollRect list)
        {
            ScrollRect scroll = list.GetComponent<ScrollRect>();
            // Lists content children in hierarchy order, giving the count followed by each child's
            // label text.
            return scroll.content.childCount + " items: " + string.Join(" ", scroll.content.Cast<Transform>().Select(t => t.GetComponent<Label>().text));
        }

        static void PooledList()
        {
            Console.WriteLine();
            Console.WriteLine("== Pooled scroll list (job 13)");
            RectTransform itemPrefab = MakeRect("Item", null, -1000f, 0f, 200f, 40f);
            itemPrefab.gameObject.AddComponent<Label>();
            var model = new NumberList { NumItems = 100 };
            PooledScrollRect list = MakeList("List", itemPrefab, false);
            list.ItemMutator = model;
            list.ModelProvider = model;
            int instantiated = 0;
            list.ItemInstantiated += (sender, e) => instantiated++;
            // The list is stepped once before anything is read from it.
            PlayerLoop.Step();
            ScrollRect scroll = list.GetComponent<ScrollRect>();
            // Each row takes 40 + 5 = 45, so a 300-high viewport spans about 6.7 rows.
            Console.WriteLine("started with a 300-high viewport, 40-high items, spacing 5, 100 in the model: " + Indices(list));
            // 0.5, 0 and 1 are the middle, bottom and top of a vertical ScrollRect. The 100 rows
            // with 99 gaps add up to 4495 high.
            foreach (float position in new[] { 0.5f, 0f, 1f })
            {
                scroll.normalizedPosition = new Vector2(0f, position);
                Console.WriteLine("scrolled to " + position + ": " + Indices(list));
            }
            // The viewport stretches with its anchors, so a sizeDelta of 150 makes it 300 + 150 =
            // 450 high, room for 10 rows of 45.
            scroll.viewport.sizeDelta = new Vector2(0f, 150f);
            Console.WriteLine("viewport 450 high: " + Indices(list));
            Console.WriteLine("ItemInstantiated fired " + instantiated + " times");

            // This list gets a model but no mutator, then is stepped once.
            MakeList("ListWithoutMutator", itemPrefab, false).ModelProvider = model;
            PlayerLoop.Step();
            // This list scrolls both ways. Its step is wrapped so that any exception's message is
            // printed.
            MakeList("ListBothWays", itemPrefab, true);
            try
            {
                PlayerLoop.Step();
            }
            catch (Exception e)
            {
                Console.WriteLine("ListBothWays: " + e.Message);
            }
        }

        static void UIEvents()
        {
            Console.WriteLine();
            Console.WriteLine("== UI behaviour events (job 14)");
            RectTransform first = MakeRect("FirstCanvas", null, 0f, 0f, 400f, 300f);
            first.gameObject.AddComponent<Canvas>();
            // The CanvasGroup sits on FirstCanvas, above Panel, so changing its alpha is a change
            // made on an ancestor.
            CanvasGroup group = first.gameObject.AddComponent<CanvasGroup>();
            RectTransform second = MakeRect("SecondCanvas", null, 400f, 0f, 400f, 300f);
            second.gameObject.AddComponent<Canvas>();
            RectTransform panel = MakeRect("Panel", first, 10f, 10f, 100f, 50f);
            // Handlers are attached before the three changes below, so each printed event appears
            // under the change that caused it.
            var adapter = panel.gameObject.AddComponent<UIBehaviourEventAdapter>();
            adapter.BeforeTransformParentChanged += (sender, e) => Console.WriteLine("  BeforeTransformParentChanged");
            adapter.TransformParentChanged += (sender, e) => Console.WriteLine("  TransformParentChanged");
            adapter.RectTransformDimensionsChange += (sender, e) => Console.WriteLine("  RectTransformDimensionsChange");
            adapter.CanvasGroupChanged += (sender, e) => Console.WriteLine("  CanvasGroupChanged");
            adapter.CanvasHierarchyChanged += (sender, e) => Console.WriteLine("  CanvasHierarchyChanged");
            Console.WriteLine("Panel resized to 120x50:");
            panel.sizeDelta = new Vector2(120f, 50f);
            Console.WriteLine("FirstCanvas's group faded to 0.5:");
            group.alpha = 0.5f;
            Console.WriteLine("Panel moved under SecondCanvas:");
            // Passing false keeps Panel's local layout values while it moves from FirstCanvas to
            // SecondCanvas.
            panel.SetParent(second, false);
        }
    }
}
