/*
 * The game's own views, controllers, view strategy and injection rules for the views section.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.UIServices.V1.Core;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;

namespace Example
{
    public class Label : MonoBehaviour
    {
        public string text;
    }

    public interface IBadge
    {
        int Count { get; }
    }

    /// <summary>
    /// Badge implements IBadge, so a child reference typed as the interface can be matched by this
    /// component.
    /// </summary>
    public class Badge : MonoBehaviour, IBadge
    {
        public int Count { get; set; }
    }

    public class ShopConfig
    {
        public string Currency;
    }

    public class ShopContext : Context
    {
    }

    public class BadgeView : View
    {
    }

    public class BadgeController : ViewController<BadgeView>
    {
    }

    public class ShopView : View
    {
        /// <summary>
        /// Paths are relative to the view root: "Header/Title" is the Title child under Header, as
        /// ShopViewStrategy builds it.
        /// </summary>
        [ChildReference("Header")] public GameObject Header;
        [ChildReference("Header/Title")] public Label Title;
        [ChildReference("Badge")] public IBadge Badge;
        /// <summary>
        /// The same Badge child is also asked for a BadgeController, the controller type the
        /// factory links to BadgeView.
        /// </summary>
        [ChildReference("Badge")] public BadgeController BadgeController;
        /// <summary>
        /// Both lists read the Items child, which holds Sword and Shield.
        /// </summary>
        [ChildReference("Items")] public List<GameObject> Items;
        [ChildReference("Items")] public List<Label> ItemLabels;
        [ChildReference("Footer")] public Label Footer { get; set; }
    }

    public class ShopController : ViewController<ShopView>
    {
        /// <summary>
        /// Filled by the container's [Inject] pass with whichever ShopConfig that container has
        /// bound.
        /// </summary>
        [Inject] public ShopConfig Config;

        public ShopView ShopView
        {
            get { return View; }
        }

        public override void OnViewDestroy()
        {
            Console.WriteLine("ShopController.OnViewDestroy: its view " + View.name + " was destroyed");
        }
    }

    public class ScopedShopController : ShopController
    {
    }

    public class UnlinkedController : ViewController<ShopView>
    {
    }

    /// <summary>Builds the shop's child hierarchy, as a prefab would hold it.</summary>
    public class ShopViewStrategy : IViewStrategy
    {
        /// <summary>
        /// Accepts only ShopView and ignores the category, so every ShopView category gets the same
        /// hierarchy.
        /// </summary>
        public bool CanCreate(Type viewType, string viewCategory)
        {
            return viewType == typeof(ShopView);
        }

        public GameObject Create(Type viewType, string viewCategory)
        {
            var root = new GameObject("Shop");
            GameObject header = Child(root, "Header");
            Child(header, "Title").AddComponent<Label>().text = "Shop";
            Child(root, "WideTitle").AddComponent<Label>().text = "The Wide Shop";
            Child(root, "Badge").AddComponent<Badge>().Count = 3;
            GameObject items = Child(root, "Items");
            Child(items, "Sword").AddComponent<Label>().text = "Sword";
            Child(items, "Shield").AddComponent<Label>().text = "Shield";
            // The footer text is fixed and does not follow the injected currency.
            Child(root, "Footer").AddComponent<Label>().text = "Prices in gold";
            return root;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // SetParent keeps world position by default; with every object at the origin, that
            // changes nothing.
            child.transform.SetParent(parent.transform);
            return child;
        }
    }

    public class LogRule : IViewInjectionRule
    {
        readonly string _name;

        public LogRule(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Prints the rule's name with the view type and its GameObject, so the order of rule lines
        /// shows which rules ran.
        /// </summary>
        public void Execute(IContainer container, IView view)
        {
            Console.WriteLine(_name + " rule ran for " + view.GetType().Name + " on " + view.GameObject.name);
        }
    }
}
