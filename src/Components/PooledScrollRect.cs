/*
 * Shows a long list in a single-axis ScrollRect by keeping only enough item instances to cover the
 * viewport and rebinding them as the user scrolls. Awake caches the ScrollRect and listens for
 * viewport size changes through a UIBehaviourEventAdapter. Start checks that exactly one axis
 * scrolls, subscribes to scroll changes and, once an item mutator and a model provider are both
 * set, sizes the content for every model item and creates the pooled children. A child's data
 * index is never stored; it is recovered from the child's offset, so position and index must stay
 * in step. Scrolling moves children that leave one edge to the other end, and the mutator rebinds
 * them.
 */
using System;
using CYDAVIK.UIServices.V1.Events;
using CYDAVIK.UIServices.V1.Interfaces.Components;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.UIServices.V1.Interfaces.Components.PooledScrollRect;

namespace CYDAVIK.UIServices.V1.Components
{
	[Obsolete("Use the uGet package for PooledScrollRect instead.")]
	[RequireComponent(typeof(ScrollRect))]
	public class PooledScrollRect : MonoBehaviour, IPooledScrollRect
	{
		#region Enums

		[Serializable]
		public enum ScrollMode
		{
			Horizontal,
			Vertical
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised once for each new clone, with the clone's GameObject, before the clone is
		/// positioned or bound to data.
		/// </summary>
		public event GameObjectInstantiatedHandler ItemInstantiated;

		#endregion

		#region Private Variables

		/// <summary>
		/// Every layout calculation reads this prefab's rect size, not the size of the instances,
		/// so all items share one slot size.
		/// </summary>
		[SerializeField] private RectTransform _itemPrefab;

		/// <summary>
		/// Gap after each item along the scroll axis, counted in every slot: with height 100 and
		/// spacing 10, a slot is 110 units.
		/// </summary>
		[SerializeField] private float _itemSpacing;
		private IPooledScrollRectItemMutator _itemMutator;

		private IPooledScrollRectDataModelProvider _modelProvider;
		private ScrollRect _scrollRect = null;
		/// <summary>
		/// Previous normalized scroll position; its difference from the new position gives the
		/// scroll direction.
		/// </summary>
		private Vector2 _lastScrollPosition;
		private bool _started;
		private Rect _lastViewportRect;

		#endregion

		#region Properties

		public RectTransform ItemPrefab { get => _itemPrefab; set => _itemPrefab = value; }

		public float ItemSpacing { get => _itemSpacing; set => _itemSpacing = value; }

		/// <summary>
		/// Read through the model provider, so a provider must be assigned; this count, not the
		/// child count, sizes the content.
		/// </summary>
		public int NumItems => _modelProvider.NumItems;

		public IPooledScrollRectItemMutator ItemMutator
		{
			get => _itemMutator;
			set => _itemMutator = value;
		}

		public IPooledScrollRectDataModelProvider ModelProvider
		{
			get => _modelProvider;
			// After Start, assigning a provider rebuilds the content size and children at once;
			// before Start, Start does the first build.
			set
			{
				_modelProvider = value;
				if(_started)
				{
					RecreateItems();
				}
			}
		}

		private ScrollMode Mode
		{
			get
			{
				// Horizontal is chosen whenever that flag is set; Start rejects both axes and
				// neither axis, so this matches the one axis that scrolls.
				if(_scrollRect.horizontal)
				{
					return ScrollMode.Horizontal;
				}

				return ScrollMode.Vertical;
			}
		}

		private bool Horizontal => _scrollRect.horizontal;

		private bool Vertical => _scrollRect.vertical;

		private Rect ItemRect => _itemPrefab.rect;

		#endregion

		#region System Methods

		protected void Awake()
		{
			_scrollRect = GetComponent<ScrollRect>();
			if(_scrollRect != null)
			{
				// The viewport gets an adapter if it has none, so its size-change callback reaches
				// OnViewportDimensionsChanged.
				var scrollRectBehaviourEventAdapter = _scrollRect.viewport
					.GetComponent<UIBehaviourEventAdapter>();
				if(scrollRectBehaviourEventAdapter == null)
				{
					scrollRectBehaviourEventAdapter =
						_scrollRect.viewport.gameObject.AddComponent<UIBehaviourEventAdapter>();
				}

				scrollRectBehaviourEventAdapter.RectTransformDimensionsChange += OnViewportDimensionsChanged;
				_lastViewportRect = _scrollRect.viewport.rect;
			}
		}

		protected void Start()
		{
			// Set before the checks, so it is true even if Start throws or returns early on a
			// missing mutator or model.
			_started = true;
			if(_scrollRect == null)
			{
				throw new Exception(string.Format("Component {0} not found on gameObject {1} despite the " +
				                                   "RequireComponent attribute", typeof(ScrollRect).Name, gameObject.name));
			}

			if((Vertical && Horizontal) || (!Vertical && !Horizontal))
			{
				throw new Exception(string.Format(
					"ScrollRect must be either vertical or horizontal. SmartScrollRect currently doesn't support both"));
			}

			// Subscribed even when the mutator or the model is missing; with no children, a scroll
			// finds nothing to move.
			_scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
			_lastScrollPosition = _scrollRect.normalizedPosition;

			if(_itemMutator == null)
			{
				Debug.LogWarning("PooledScrollRect: Item mutator is not set");
				return;
			}

			if(_modelProvider == null)
			{
				Debug.LogWarning("PooledScrollRect: Model is not set");
				return;
			}

			RecreateItems();
		}

		#endregion

		#region Private Methods

		private void OnViewportDimensionsChanged(object sender, EventArgs args)
		{
			// Without a mutator or a model there are no items to recount; RecreateItems sizes them
			// to the viewport once both are set.
			if(_itemMutator != null && _modelProvider != null)
			{
				// Only the tail of the pooled set grows or shrinks here, so items already shown
				// keep their positions and data.
				UpdateNumItems();
			}
		}

		private void OnScrollValueChanged(Vector2 contentPosition)
		{
			// ScrollRect passes its normalized position; vertically, a rising y means moving
			// toward the top and gives direction 1, while a zero delta counts as -1.
			var contentDelta = contentPosition - _lastScrollPosition;

			//vertical
			if(Mode == ScrollMode.Vertical)
			{
				CheckAndMoveElements(contentDelta.y > 0 ? 1 : -1);
			}
			else
			{
				// Horizontally, a falling x means moving back toward the start, which maps to
				// direction 1.
				CheckAndMoveElements(contentDelta.x < 0 ? 1 : -1);
			}

			_lastScrollPosition = contentPosition;
		}

		public void RecreateItems()
		{
			// The content is resized to NumItems slots before any item is laid out inside it.
			UpdateScrollContentSize();

			// Destroying every child first empties the content, so InstantiateItems restarts
			// numbering at index 0.
			DestroyItems(_scrollRect.content.childCount);
			InstantiateItems(GetNumItemsRequired());
		}

		private void DestroyItems(int numItems)
		{
			for(var i = 0; i < numItems; i++)
			{
				// Always takes the current last child; this works because the detach below lowers
				// childCount at once.
				var childIndex = _scrollRect.content.childCount - 1;
				var child = _scrollRect.content.GetChild(childIndex).gameObject;
				Destroy(child);
				// Destroy is deferred until the end of the frame, so detaching here removes the
				// child from childCount and GetChild immediately.
				child.transform.parent = null;
			}
		}

		private void InstantiateItems(int numItems)
		{
			int itemIndex;
			if(_scrollRect.content.childCount == 0)
			{
				itemIndex = 0;
			}
			else
			{
				// New items continue from the last child's index, recovered from its position, so
				// appended items extend the existing block.
				itemIndex = GetItemIndex(_scrollRect.content.childCount - 1) + 1;
			}

			for(var i = 0; i < numItems; i++)
			{
				var item = Instantiate(_itemPrefab, _scrollRect.content);
				// Subscribers see the raw clone before it is positioned and before the mutator
				// binds data to it.
				ItemInstantiated?.Invoke(this, new GameObjectInstantiatedEventArgs(item.gameObject));

				var globalIndex = itemIndex + i;
				UpdateItemPosition(item, globalIndex);
				// The mutator's result is ignored here, unlike when items are moved.
				UpdateItemData(item.gameObject, globalIndex);
			}
		}

		private void UpdateNumItems()
		{
			var contentItemCount = _scrollRect.content.childCount;
			var numItemsRequired = GetNumItemsRequired();
			if(numItemsRequired == contentItemCount)
			{
				return;
			}

			if(numItemsRequired > contentItemCount)
			{
				var numItemsToInstantiate = numItemsRequired - contentItemCount;
				InstantiateItems(numItemsToInstantiate);
			}
			else if(numItemsRequired < contentItemCount)
			{
				var numItemsToDestroy = contentItemCount - numItemsRequired;
				DestroyItems(numItemsToDestroy);
			}
		}

		private int GetNumItemsRequired()
		{
			int itemsRequired;
			if(Mode == ScrollMode.Vertical)
			{
				var itemHeight = _itemPrefab.rect.height;
				// Counts the slots that fit the viewport, rounded up, plus one extra: a viewport
				// of 500 with item 100 and spacing 10 gives ceil(4.55)+1 = 6.
				itemsRequired = Mathf.CeilToInt(_scrollRect.viewport.rect.height / (itemHeight + ItemSpacing)) + 1;
			}
			else
			{
				var itemWidth = _itemPrefab.rect.width;
				itemsRequired = Mathf.CeilToInt(_scrollRect.viewport.rect.width / (itemWidth + ItemSpacing)) + 1;
			}

			// Capped so a short list creates no more children than it has model items; zero items
			// gives zero children.
			return Mathf.Min(itemsRequired, NumItems);
		}

		private void UpdateItemPosition(RectTransform item, int globalIndex)
		{
			float itemSpace;
			float itemPos;
			Rect itemRect;
			if(Mode == ScrollMode.Vertical)
			{
				itemRect = ItemRect;
				itemSpace = itemRect.height;
				// Items hang from the content's top edge: index 3 with height 100 and spacing 10
				// spans 330 to 430 below the top, stored as offsetMax.y -330 and offsetMin.y -430.
				itemPos = globalIndex * (itemSpace + ItemSpacing);

				item.anchorMin = new Vector2(0f, 1f);
				item.anchorMax = new Vector2(1f, 1f);
				item.offsetMin = new Vector2(0f, -1f * itemPos - _itemPrefab.rect.height);
				item.offsetMax = new Vector2(0f, -1f * itemPos);
			}
			else
			{
				itemRect = ItemRect;
				var itemWidth = itemRect.width;
				// Items are pinned to the content's left edge and stretched to full height; index
				// 3 with width 100 and spacing 10 spans x 330 to 430.
				var itemX = globalIndex * (itemWidth + ItemSpacing);

				item.anchorMin = new Vector2(0f, 0f);
				item.anchorMax = new Vector2(0f, 1f);
				item.offsetMin = new Vector2(itemX, 0f);
				item.offsetMax = new Vector2(itemX + _itemPrefab.rect.width, 0f);
			}
		}

		private void UpdateSiblingIndex(Transform item, int siblingIndex)
		{
			item.SetSiblingIndex(siblingIndex);
		}

		private bool UpdateItemData(GameObject item, int index)
		{
			// The return value lets the mutator refuse a move; MoveItemToSiblingIndex stops
			// without repositioning on false.
			return _itemMutator.MutateItem(item, index);
		}

		private void UpdateScrollContentSize()
		{
			float scrollableSize;
			Rect itemRect;
			if(Mode == ScrollMode.Vertical)
			{
				itemRect = ItemRect;
				// Trailing spacing is included: 5 items of height 100 with spacing 10 give a
				// content height of 550.
				scrollableSize = (itemRect.height + ItemSpacing) * NumItems;

				_scrollRect.content.anchorMin = new Vector2(0f, 1f);
				_scrollRect.content.anchorMax = new Vector2(1f, 1f);
				_scrollRect.content.offsetMin = new Vector2(0f, -1f * scrollableSize);
				_scrollRect.content.offsetMax = new Vector2(0f, 0f);
				// Resets the content's local position on the scroll axis to 0 and keeps the other
				// axis.
				_scrollRect.content.localPosition =
					new Vector2(_scrollRect.content.localPosition.x, 0);
			}
			else
			{
				itemRect = ItemRect;
				var scrollableWidth = (itemRect.width + ItemSpacing) * NumItems;

				_scrollRect.content.anchorMin = new Vector2(0f, 0f);
				_scrollRect.content.anchorMax = new Vector2(0f, 1f);
				_scrollRect.content.offsetMin = new Vector2(0f, 0f);
				_scrollRect.content.offsetMax = new Vector2(scrollableWidth, 0f);
				_scrollRect.content.localPosition =
					new Vector2(0, _scrollRect.content.localPosition.y);
			}
		}

		private void CheckAndMoveElements(int scrollDirection)
		{
			var numItems = _scrollRect.content.childCount;
			// Counts only a run of children from the edge being scrolled away from, stopping at
			// the first child still in view.
			var numItemsToMove = GetNumItemsToMove(scrollDirection);

			if(numItemsToMove == 0)
			{
				return;
			}

			//if the numItemsToMove is equal to the number of items in our scrollrect, then we need to reset the entire thing
			//i.e. reset the item's positions
			if(numItemsToMove == numItems)
			{
				// When every child is out of view, as after a large jump, all children are rebound
				// from the first visible index instead of being shifted one at a time.
				ResetItems();
				return;
			}

			//scrolling down or left
			if(scrollDirection < 0)
			{
				// Toward the end: the first child moves to the last sibling and takes the index
				// after the current last; 6 children with first index 4 give new index 10.
				for(int i = 0; i < numItemsToMove; i++)
				{
					var siblingIndex = 0;
					MoveItemToSiblingIndex(siblingIndex, _scrollRect.content.childCount - 1);
				}
			}
			//scrolling up or right
			else
			{
				// Toward the start: the last child moves to sibling 0 and takes the index before
				// the current first; 6 children with last index 9 give 3.
				for(var i = numItemsToMove - 1; i >= 0; i--)
				{
					var siblingIndex = numItems - 1;
					MoveItemToSiblingIndex(siblingIndex, 0);
				}
			}
		}

		private int GetNumItemsToMove(int scrollDirection)
		{
			var numItemsToMove = 0;
			//scrolling down or left
			if(scrollDirection < 0)
			{
				for(var i = 0; i < _scrollRect.content.childCount; i++)
				{
					if(Mode == ScrollMode.Vertical && !ItemOutsideTopBound(i))
					{
						break;
					}

					if(Mode == ScrollMode.Horizontal && !ItemOutsideLeftBound(i))
					{
						break;
					}

					numItemsToMove++;
				}
			}
			else
			{
				for(var i = _scrollRect.content.childCount - 1; i >= 0; i--)
				{
					if(Mode == ScrollMode.Vertical && !ItemOutsideBottomBound(i))
					{
						break;
					}

					if(Mode == ScrollMode.Horizontal && !ItemOutsideRightBound(i))
					{
						break;
					}

					numItemsToMove++;
				}
			}

			return numItemsToMove;
		}

		private void ResetItems()
		{
			var numItems = _scrollRect.content.childCount;
			// Clamped so the block never runs past the end of the list: 100 items, 6 children and
			// a first visible index of 97 give 94.
			var firstVisibleIndex = Mathf.Min(GetFirstVisibleIndex(), NumItems - numItems);
			for(var i = 0; i < numItems; i++)
			{
				// Sibling order stays as it is; only each child's index, data and position change,
				// to consecutive indices.
				MoveItemToSiblingIndex(i, i, firstVisibleIndex);
				firstVisibleIndex++;
			}
		}

		private int GetFirstVisibleIndex()
		{
			int itemIndex;
			if(Mode == ScrollMode.Vertical)
			{
				// Floor of the scrolled distance over the slot size: an offset of 250 with a slot
				// of 110 gives index 2.
				itemIndex = Mathf.FloorToInt(GetContentOffsetY() / (ItemRect.height + ItemSpacing));
			}
			else
			{
				// The content's left edge goes negative as the content scrolls, so it is negated
				// before dividing.
				itemIndex = Mathf.FloorToInt((-1f * GetContentOffsetX()) / (ItemRect.width + ItemSpacing));
			}

			return itemIndex;
		}

		private void MoveItemToSiblingIndex(int siblingIndex, int newSiblingIndex,
			int? newItemIndex = null)
		{
			var item = GetItem(siblingIndex);
			var itemIndex = GetItemIndex(siblingIndex);
			int potentialNewItemIndex;
			if(!newItemIndex.HasValue)
			{
				// Children hold consecutive indices in sibling order, so the index shifts by the
				// sibling distance plus one step past the block's edge: sibling 0 with index 4,
				// moved to sibling 5, gets 5+4+1 = 10.
				potentialNewItemIndex = newSiblingIndex + (itemIndex - siblingIndex);
				if(newSiblingIndex <= siblingIndex)
				{
					potentialNewItemIndex--;
				}
				else
				{
					potentialNewItemIndex++;
				}
			}
			else
			{
				potentialNewItemIndex = newItemIndex.Value;
			}

			// Data is bound first; if the mutator refuses, the child keeps its old position and
			// sibling slot.
			var success = UpdateItemData(item.gameObject, potentialNewItemIndex);
			if(!success)
			{
				return;
			}

			UpdateItemPosition(item, potentialNewItemIndex);
			UpdateSiblingIndex(item, newSiblingIndex);
		}

		private int GetItemIndex(int siblingIndex)
		{
			int index;
			if(Mode == ScrollMode.Vertical)
			{
				var item = GetItem(siblingIndex);
				// Inverse of UpdateItemPosition: a top offset of -330 over a slot of 110 rounds to
				// index 3, and the rounding absorbs float drift.
				index = Mathf.RoundToInt((-1f * item.offsetMax.y) / (ItemRect.height + ItemSpacing));
			}
			else
			{
				var item = GetItem(siblingIndex);
				index = Mathf.RoundToInt(item.offsetMin.x / (ItemRect.width + ItemSpacing));
			}

			return index;
		}

		private RectTransform GetItem(int siblingIndex)
		{
			return _scrollRect.content.GetChild(siblingIndex) as RectTransform;
		}

		private bool ItemOutsideTopBound(int siblingIndex)
		{
			var item = GetItem(siblingIndex);
			// Distance from the content's top to the item's top; the item is outside once the
			// scroll offset passes its bottom edge, so top 330 with height 100 means an offset
			// over 430.
			var itemTop = -1f * item.offsetMax.y;
			return GetContentOffsetY() > itemTop + ItemRect.height;
		}

		private bool ItemOutsideBottomBound(int siblingIndex)
		{
			var item = GetItem(siblingIndex);
			// Holds the item's top distance from the content top, the same value
			// ItemOutsideTopBound reads; the item counts as outside once that distance lies more
			// than a viewport height beyond the scroll offset.
			var itemBottom = -1f * item.offsetMax.y;
			return itemBottom > GetContentOffsetY() + _scrollRect.viewport.rect.height;
		}

		private bool ItemOutsideLeftBound(int siblingIndex)
		{
			var item = GetItem(siblingIndex);
			var itemLeft = item.offsetMin.x;
			// The content's left edge is negative after scrolling, so it is negated; the item is
			// outside once its right edge lies left of the viewport.
			return -1f * GetContentOffsetX() > itemLeft + ItemRect.width;
		}

		private bool ItemOutsideRightBound(int siblingIndex)
		{
			var item = GetItem(siblingIndex);
			var itemRight = item.offsetMin.x;
			// Holds the item's left edge; adding the content's left-edge offset gives its place in
			// the viewport, and it is outside once that passes the viewport width.
			return itemRight + GetContentOffsetX() > _scrollRect.viewport.rect.width;
		}

		private float GetContentOffsetX()
		{
			// Shifts from the pivot to the content's left edge: pivot x 0.5 with width 1000
			// subtracts 500.
			return _scrollRect.content.localPosition.x
			       - _scrollRect.content.pivot.x * _scrollRect.content.rect.width;
		}

		private float GetContentOffsetY()
		{
			// Shifts from the pivot to the content's top edge: pivot y 1 adds nothing, and pivot y
			// 0 adds the full height.
			return _scrollRect.content.localPosition.y
			       + (1f - _scrollRect.content.pivot.y) * _scrollRect.content.rect.height;
		}

		#endregion
	}
}
