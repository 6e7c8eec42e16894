/*
 * Tests three UI components against the engine's rect geometry and messages.
 * FlexibleGridLayoutGroup places cells in a fixed grid from a chosen corner and axis.
 * PooledScrollRect keeps only the items its viewport needs and recycles them as the content
 * scrolls or the viewport resizes. UIBehaviourEventAdapter relays the engine's UI messages as
 * events. Expected values are derived from offsets and rect sizes read back from the placed
 * RectTransforms.
 */
using System;
using System.IO;
using System.Linq;
using CYDAVIK.UIServices.V1.Components;
using CYDAVIK.UIServices.V1.Interfaces.Components.PooledScrollRect;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UIServices.Tests
{
    public class GridTests : SceneTest
    {
        /// <summary>
        /// Builds a 300 by 200 grid of 3 columns and 2 rows with padding 10 and spacing 5, then
        /// adds five cells. It runs the four layout passes, horizontal input first, because the
        /// base class gathers the active children the later passes place. Each cell is returned in
        /// hierarchy order as left,top widthxheight.
        /// </summary>
        static string[] Layout(FlexibleGridLayoutGroup.Corner corner, FlexibleGridLayoutGroup.Axis axis)
        {
            RectTransform group = Rect("Grid", null, 0f, 0f, 300f, 200f);
            var grid = group.gameObject.AddComponent<FlexibleGridLayoutGroup>();
            grid.numColumns = 3;
            grid.numRows = 2;
            grid.padding = new RectOffset(10, 10, 10, 10);
            grid.spacing = new Vector2(5f, 5f);
            grid.startCorner = corner;
            grid.startAxis = axis;
            for (int i = 0; i < 5; i++)
            {
                Rect("Cell" + i, group, 0f, 0f, 1f, 1f);
            }
            grid.CalculateLayoutInputHorizontal();
            grid.CalculateLayoutInputVertical();
            grid.SetLayoutHorizontal();
            grid.SetLayoutVertical();
            // Cells are anchored to the group's left and top edges, so offsetMin.x is the distance
            // from the left edge and -offsetMax.y the distance down from the top. For a cell at
            // pos 10 with pivot p, anchoredPosition.x is 10 + 90p, and offsetMin.x subtracts the
            // same 90p back.
            return group.Cast<RectTransform>().Select(c => c.offsetMin.x + "," + -c.offsetMax.y + " " + c.rect.width + "x" + c.rect.height).ToArray();
        }

        [Fact]
        public void ChildrenFillRowsAndColumnsInsideThePaddingWithSpacing()
        {
            // Each cell is (300 - 20 - 2 × 5) / 3 = 90 wide and (200 - 20 - 5) / 2 = 87.5 tall.
            // Columns start at 10, 105 and 200, and rows at 10 and 102.5, filled row by row from
            // the upper left.
            Assert.Equal(new[] { "10,10 90x87.5", "105,10 90x87.5", "200,10 90x87.5", "10,102.5 90x87.5", "105,102.5 90x87.5" },
                Layout(FlexibleGridLayoutGroup.Corner.UpperLeft, FlexibleGridLayoutGroup.Axis.Horizontal));
        }

        [Fact]
        public void StartCornerAndStartAxisMirrorThePositions()
        {
            // Starting upper right along the vertical axis fills each column top to bottom from
            // the right. Starting lower right along the horizontal axis fills the bottom row right
            // to left first. Only the positions are compared.
            Assert.Equal(new[] { "200,10", "200,102.5", "105,10", "105,102.5", "10,10" },
                Layout(FlexibleGridLayoutGroup.Corner.UpperRight, FlexibleGridLayoutGroup.Axis.Vertical).Select(c => c.Split(' ')[0]));
            Assert.Equal(new[] { "200,102.5", "105,102.5", "10,102.5", "200,10", "105,10" },
                Layout(FlexibleGridLayoutGroup.Corner.LowerRight, FlexibleGridLayoutGroup.Axis.Horizontal).Select(c => c.Split(' ')[0]));
        }
    }

    public class PooledScrollRectTests : SceneTest
    {
        /// <summary>
        /// Acts as both item count and item mutator. Each item is renamed to its index, so the
        /// content's child names show which indices are present, and an index outside 0 to NumItems
        /// - 1 is refused.
        /// </summary>
        class Numbers : IPooledScrollRectDataModelProvider, IPooledScrollRectItemMutator
        {
            public int NumItems { get; set; }

            public bool MutateItem(GameObject item, int index)
            {
                if (index < 0 || index >= NumItems)
                {
                    return false;
                }
                item.name = index.ToString();
                return true;
            }
        }

        readonly Numbers _numbers = new Numbers { NumItems = 100 };
        /// <summary>
        /// Each item is 40 tall and ItemSpacing adds 5, giving a step of 45 per item. xUnit makes a
        /// new instance per test, so the prefab, the model and the instantiation count start fresh
        /// each time.
        /// </summary>
        readonly RectTransform _itemPrefab = Rect("Item", null, -1000f, 0f, 200f, 40f);
        int _instantiated;

        /// <summary>
        /// Builds a 200 by 300 root with a ScrollRect, moves the viewport's upper anchor to the
        /// root's top right corner, and sets both pivots to the top left. It then attaches the
        /// pooled list and steps one frame before the test reads the content's children.
        /// </summary>
        PooledScrollRect MakeList(bool horizontal, bool vertical, bool withMutator = true, bool withModel = true)
        {
            RectTransform root = Rect("List", null, 0f, 0f, 200f, 300f);
            var scroll = root.gameObject.AddComponent<ScrollRect>();
            scroll.horizontal = horizontal;
            scroll.vertical = vertical;
            scroll.viewport = Rect("Viewport", root, 0f, 0f, 0f, 0f);
            scroll.viewport.anchorMax = Vector2.one;
            scroll.viewport.pivot = Vector2.up;
            scroll.content = Rect("Content", scroll.viewport, 0f, 0f, 0f, 0f);
            scroll.content.pivot = Vector2.up;
            var list = root.gameObject.AddComponent<PooledScrollRect>();
            list.ItemPrefab = _itemPrefab;
            list.ItemSpacing = 5f;
            list.ItemMutator = withMutator ? _numbers : null;
            list.ModelProvider = withModel ? _numbers : null;
            list.ItemInstantiated += (sender, e) => _instantiated++;
            PlayerLoop.Step();
            return list;
        }

        static string Indices(PooledScrollRect list)
        {
            // Lists content children in sibling order, so the expected strings also check that
            // recycled items are reordered to match their indices.
            return string.Join(" ", list.GetComponent<ScrollRect>().content.Cast<Transform>().Select(t => t.name));
        }

        static void ScrollTo(PooledScrollRect list, float offset)
        {
            // Converts a distance scrolled down from the top into a normalized y, treating the
            // content as 100 items of 45 and the viewport as 300 tall. An offset of 0 gives 1, the
            // top, and 4200 gives 0, the bottom, since 4500 - 300 = 4200.
            list.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0f, 1f - offset / (100 * 45 - 300));
        }

        [Fact]
        public void OnlyTheItemsTheViewportNeedsExistAndAJumpRefillsThem()
        {
            PooledScrollRect list = MakeList(false, true);

            // Eight items cover a 300-high viewport at 45 per item, and only those eight are
            // instantiated.
            Assert.Equal("0 1 2 3 4 5 6 7", Indices(list));
            Assert.Equal(8, _instantiated);
            // 2100 / 45 = 46.7, so index 46 is the first in view, and the same eight items now
            // hold 46 to 53.
            ScrollTo(list, 2100f);
            Assert.Equal("46 47 48 49 50 51 52 53", Indices(list));
            ScrollTo(list, 0f);
            Assert.Equal("0 1 2 3 4 5 6 7", Indices(list));
        }

        [Fact]
        public void AJumpToTheEndShowsTheModelsLastItemsAndAJumpBackShowsTheItemsInView()
        {
            PooledScrollRect list = MakeList(false, true);

            // 4200 / 45 = 93.3, and eight items from 93 would pass the last index, 99, so the
            // items shown end at 99 and start at 92.
            ScrollTo(list, 4200f);
            Assert.Equal("92 93 94 95 96 97 98 99", Indices(list));
            ScrollTo(list, 2100f);
            Assert.Equal("46 47 48 49 50 51 52 53", Indices(list));
        }

        [Fact]
        public void ScrollingDownRecyclesTheTopItemsAndScrollingUpBringsThemBack()
        {
            PooledScrollRect list = MakeList(false, true);

            // 100 / 45 = 2.2, so the two items above the view are reused for indices 8 and 9.
            ScrollTo(list, 100f);
            Assert.Equal("2 3 4 5 6 7 8 9", Indices(list));
            // The eighth child holds index 9, whose top edge sits 9 × 45 = 405 below the content's
            // top anchor.
            Assert.Equal(-9 * 45f, ((RectTransform)list.GetComponent<ScrollRect>().content.GetChild(7)).offsetMax.y);
            ScrollTo(list, 0f);
            Assert.Equal("0 1 2 3 4 5 6 7", Indices(list));
        }

        [Fact]
        public void ResizingTheViewportRecountsTheItems()
        {
            PooledScrollRect list = MakeList(false, true);
            RectTransform viewport = list.GetComponent<ScrollRect>().viewport;

            // Raising the viewport's height by 150, from 300 to 450, brings the count to 11, and
            // setting it back returns to 8. No frame is stepped, so the list reacts during the
            // size change itself.
            viewport.sizeDelta = new Vector2(0f, 150f);
            Assert.Equal("0 1 2 3 4 5 6 7 8 9 10", Indices(list));
            viewport.sizeDelta = Vector2.zero;
            Assert.Equal("0 1 2 3 4 5 6 7", Indices(list));
        }

        [Fact]
        public void ItWarnsWithoutAMutatorOrModelKeepsNoItemsOnAResizeAndRefusesBothOrNoScrollAxes()
        {
            // The warnings are read from console output. The console is restored in finally so
            // that a failed assertion does not leave later tests writing into this buffer.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // One list lacks a mutator and the other lacks a model; after a resize, neither
                // keeps any item.
                foreach (PooledScrollRect list in new[] { MakeList(false, true, false), MakeList(false, true, true, false) })
                {
                    list.GetComponent<ScrollRect>().viewport.sizeDelta = new Vector2(0f, 150f);
                    Assert.Equal("", Indices(list));
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Item mutator is not set", output.ToString());
            Assert.Contains("Model is not set", output.ToString());
            // Enabling both scroll axes, or neither, makes the setup throw.
            Assert.Throws<Exception>(() => MakeList(true, true));
            Assert.Throws<Exception>(() => MakeList(false, false));
        }
    }

    public class UIBehaviourEventAdapterTests : SceneTest
    {
        [Fact]
        public void TheEnginesFiveUIMessagesAreRelayedAsEvents()
        {
            // Both root canvases are 400 by 300. Moving the panel between them changes its nearest
            // Canvas without changing its size, so no second dimensions event fires.
            RectTransform first = Rect("First", null, 0f, 0f, 400f, 300f);
            first.gameObject.AddComponent<Canvas>();
            RectTransform second = Rect("Second", null, 400f, 0f, 400f, 300f);
            second.gameObject.AddComponent<Canvas>();
            RectTransform panel = Rect("Panel", first, 0f, 0f, 100f, 50f);
            var adapter = panel.gameObject.AddComponent<UIBehaviourEventAdapter>();
            var fired = new System.Collections.Generic.List<string>();
            adapter.RectTransformDimensionsChange += (sender, e) => fired.Add("dimensions");
            adapter.CanvasGroupChanged += (sender, e) => fired.Add("group");
            adapter.BeforeTransformParentChanged += (sender, e) => fired.Add("before parent");
            adapter.TransformParentChanged += (sender, e) => fired.Add("parent");
            adapter.CanvasHierarchyChanged += (sender, e) => fired.Add("canvas");

            // Each line raises one message. Resizing sends the dimensions change, and moving alpha
            // off its default of 1 sends the group change down through the panel. Reparenting
            // sends before-parent and parent around the move, then the canvas change, because the
            // panel's nearest Canvas becomes Second's.
            panel.sizeDelta = new Vector2(120f, 50f);
            first.gameObject.AddComponent<CanvasGroup>().alpha = 0.5f;
            panel.SetParent(second, false);

            Assert.Equal(new[] { "dimensions", "group", "before parent", "parent", "canvas" }, fired);
        }
    }
}
