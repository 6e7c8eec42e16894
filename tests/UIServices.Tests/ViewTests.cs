/*
 * Checks how views and their controllers are built. ViewFactory creates a controller of a linked
 * type, gets the view's GameObject hierarchy from a registered strategy, fills [Inject] members
 * from the container, and has ViewInjector fill [ChildReference] members by path and run its
 * injection rules. PanelStrategy always builds the same tree: Panel with Head/Label, Alt, Child,
 * Rows/A, Rows/B and Foot. PanelView has one member for each kind of child reference. The Tag
 * values and the Settings names show which object or which container supplied each member.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.UIServices.V1.Core;
using CYDAVIK.UIServices.V1.Exceptions;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace UIServices.Tests
{
    /// <summary>
    /// Lets a child reference be declared with an interface type; the test expects the same
    /// component as the Tag field that uses the same path.
    /// </summary>
    public interface ITag
    {
        string Value { get; }
    }

    public class Tag : MonoBehaviour, ITag
    {
        public string Value { get; set; }
    }

    public class Settings
    {
        public string Name;
    }

    /// <summary>
    /// Empty subclass used only as the scope key for a scoped controller link.
    /// </summary>
    public class TestContext : Context
    {
    }

    public class ChildView : View
    {
    }

    /// <summary>
    /// Linked in the constructor, so a ChildController member can be filled from the plain "Child"
    /// object, which then carries a ChildView.
    /// </summary>
    public class ChildController : ViewController<ChildView>
    {
    }

    public class PanelView : View
    {
        [ChildReference("Head")] public GameObject Head;
        [ChildReference("Head/Label")] public Tag Label;
        [ChildReference("Head/Label")] public ITag LabelTag;
        [ChildReference("Child")] public ChildController Child;
        /// <summary>
        /// A list reference collects the children under the path in order, here A then B, either as
        /// GameObjects or as components.
        /// </summary>
        [ChildReference("Rows")] public List<GameObject> Rows;
        [ChildReference("Rows")] public List<Tag> RowTags;
        [ChildReference("Foot")] public Tag Foot { get; set; }
    }

    /// <summary>
    /// Adds nothing, so references inherited from PanelView must still be found, and filled only
    /// once.
    /// </summary>
    public class WidePanelView : PanelView
    {
    }

    public class PanelController : ViewController<PanelView>
    {
        [Inject] public Settings Settings;
        /// <summary>
        /// Counts OnViewDestroy calls so the destroy test can check exactly one.
        /// </summary>
        public int ViewDestroyedCalls;

        public PanelView Panel
        {
            get { return View; }
        }

        public override void OnViewDestroy()
        {
            ViewDestroyedCalls++;
        }
    }

    /// <summary>
    /// Separate type so it can be linked with a scope or a different view, or left unlinked.
    /// </summary>
    public class ScopedPanelController : PanelController
    {
    }

    public class PanelStrategy : IViewStrategy
    {
        /// <summary>
        /// Claims only PanelView; tests that need a WidePanelView hierarchy call Create directly
        /// and pass the result in.
        /// </summary>
        public bool CanCreate(Type viewType, string viewCategory)
        {
            return viewType == typeof(PanelView);
        }

        public GameObject Create(Type viewType, string viewCategory)
        {
            var root = new GameObject("Panel");
            Child(Child(root, "Head"), "Label").AddComponent<Tag>().Value = "label";
            // No attribute refers to Alt; it is reached only through the category path config.
            Child(root, "Alt").AddComponent<Tag>().Value = "alt";
            Child(root, "Child");
            GameObject rows = Child(root, "Rows");
            Child(rows, "A").AddComponent<Tag>().Value = "a";
            Child(rows, "B").AddComponent<Tag>().Value = "b";
            Child(root, "Foot").AddComponent<Tag>().Value = "foot";
            return root;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }
    }

    public class RecordingRule : IViewInjectionRule
    {
        /// <summary>
        /// Records each view the rule is run for, in order.
        /// </summary>
        public readonly List<IView> Views = new List<IView>();

        public void Execute(IContainer container, IView view)
        {
            Views.Add(view);
        }
    }

    public class ViewTests : SceneTest
    {
        readonly IContainer _container = new Container();
        readonly ViewInjector _injector = new ViewInjector();
        readonly ViewFactory _factory;

        public ViewTests()
        {
            _container.Bind(new Settings { Name = "global" });
            _factory = new ViewFactory(_injector, _container, null);
            _container.Bind<IViewFactory>(_factory);
            _factory.AddViewStrategy(new PanelStrategy());
            // Links each controller type to the view type the factory pairs it with.
            _factory.Link<PanelController, PanelView>();
            _factory.Link<ChildController, ChildView>();
        }

        [Fact]
        public void FactoryCreatesALinkedControllerAndItsViewThroughTheStrategy()
        {
            PanelController controller = _factory.Create<PanelController>();

            // The strategy's root becomes the controller's own object: it is renamed after the
            // controller, holds the PanelView and keeps the 5 children Head, Alt, Child, Rows and
            // Foot.
            Assert.Equal("PanelController", controller.gameObject.name);
            Assert.Same(controller.GetComponent<PanelView>(), controller.Panel);
            Assert.Equal("global", controller.Settings.Name);
            Assert.Equal(5, controller.transform.childCount);
        }

        [Fact]
        public void InjectorFillsEachKindOfChildReferenceAndRunsItsRules()
        {
            var global = new RecordingRule();
            var perType = new RecordingRule();
            _injector.AddInjectionRule(global);
            _injector.AddInjectionRule<PanelView>(perType);

            PanelView view = _factory.Create<PanelController>().Panel;

            Assert.Equal("Head", view.Head.name);
            Assert.Equal("label", view.Label.Value);
            Assert.Same(view.Label, view.LabelTag);
            Assert.Same(view.transform.Find("Child").GetComponent<ChildView>(), view.Child.GetComponent<ChildView>());
            Assert.Equal(new[] { "A", "B" }, view.Rows.ConvertAll(r => r.name));
            Assert.Equal(new[] { "a", "b" }, view.RowTags.ConvertAll(r => r.Value));
            Assert.Equal("foot", view.Foot.Value);
            // The global rule runs twice, once for the PanelView and once for the ChildView filled
            // under "Child"; the rule added for PanelView runs only for the panel.
            Assert.Equal(2, global.Views.Count);
            Assert.Equal(new IView[] { view }, perType.Views);
        }

        [Fact]
        public void DestroyingTheViewReachesItsControllersOnViewDestroy()
        {
            PanelController controller = _factory.Create<PanelController>();

            // The view shares the controller's GameObject, so destroying it also destroys the
            // controller, which Unity's overloaded bool test reports as false.
            Object.Destroy(controller.Panel.gameObject);

            Assert.Equal(1, controller.ViewDestroyedCalls);
            Assert.False(controller);
        }

        [Fact]
        public void ACategoryPathOverridesTheDefaultPathAndFallsBackToIt()
        {
            // The config is keyed by the path in the attribute: Foot normally resolves to
            // Head/Label; with view category "alt" it resolves to Alt, and any other category
            // falls back to the default.
            _factory.SetInjectConfig<PanelView>("Foot", "Head/Label");
            _factory.SetInjectConfig<PanelView>("Foot", "Alt", "alt");

            Assert.Equal("alt", _factory.Create<PanelController>(null, "alt").Panel.Foot.Value);
            Assert.Equal("label", _factory.Create<PanelController>(null, "other").Panel.Foot.Value);
        }

        [Fact]
        public void APathThatFindsNothingLeavesASingleMemberAsItWasAndAListEmpty()
        {
            // Keying on the attribute path redirects every member with that path, so both Label
            // and LabelTag, and both Rows and RowTags, look for "Missing".
            _factory.SetInjectConfig<PanelView>("Head/Label", "Missing");
            _factory.SetInjectConfig<PanelView>("Rows", "Missing");
            PanelView view = new PanelStrategy().Create(typeof(PanelView), null).AddComponent<PanelView>();
            Tag earlier = view.transform.Find("Alt").GetComponent<Tag>();
            view.Label = earlier;

            _factory.Create<PanelController, PanelView>(view);

            // The single member keeps its earlier value, while both lists are set to empty lists
            // rather than left null.
            Assert.Same(earlier, view.Label);
            Assert.Empty(view.Rows);
            Assert.Empty(view.RowTags);
        }

        [Fact]
        public void AChildReferenceInheritedFromTheBaseViewIsFilledOnce()
        {
            var rule = new RecordingRule();
            _injector.AddInjectionRule(rule);
            _factory.Link<ScopedPanelController, WidePanelView>();

            _factory.Create<ScopedPanelController>(new PanelStrategy().Create(typeof(WidePanelView), null));

            // Order is the derived view first and then the nested ChildView, each once, even
            // though the references are declared on the base type.
            Assert.Equal(new[] { "WidePanelView", "ChildView" }, rule.Views.ConvertAll(v => v.GetType().Name));
        }

        [Fact]
        public void AControllerScopedToAContextResolvesInItsContainer()
        {
            Context.GetContext(typeof(TestContext)).Container.Bind(new Settings { Name = "scoped" });
            // A scoped link resolves the controller from the TestContext container, so it gets
            // "scoped" instead of the root's "global".
            _factory.Link<ScopedPanelController, PanelView>().Scoped<TestContext>();

            Assert.Equal("scoped", _factory.Create<ScopedPanelController>().Settings.Name);
        }

        [Fact]
        public void AnUnlinkedControllerThrowsWithItsTypeAndCategories()
        {
            // The first argument is the controller category and the second the view category, as
            // the exception's properties show.
            var e = Assert.Throws<MissingViewControllerLinkException>(() => _factory.Create<ScopedPanelController>("admin", "wide"));

            Assert.Equal(typeof(ScopedPanelController), e.ViewControllerType);
            Assert.Equal("admin", e.ViewControllerCategory);
            Assert.Equal("wide", e.ViewCategory);
        }
    }
}
