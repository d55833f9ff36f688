using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// A control that shows a hierarchy of <see cref="XamTreeItem"/>s, declared or built from data.
	/// </summary>
	/// <remarks>
	/// <para class="body">The tree keeps a registry from each data item to its <see cref="XamTreeItem"/> container, the selection (by the
	/// items' keys, as <see cref="SelectionType"/> allows), the <see cref="ActiveItem"/> and the item under the mouse. The items offer their
	/// expansion and check changes to the tree, whose events can cancel them. The tree also handles the keyboard for its items and runs the
	/// dragging of items, which can be dropped before, after or onto another item.</para>
	/// </remarks>
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(XamTreeItem))]
	public class XamTree : ItemsControl
	{
		#region Members

		/// <summary>
		/// Container of each data item; for items declared as <see cref="XamTreeItem"/>s the item is its own key.
		/// </summary>
		private readonly Dictionary<object, XamTreeItem> _containers = new Dictionary<object, XamTreeItem>();

		/// <summary>
		/// Keys (<see cref="XamTreeItem.DataResolved"/>) of the selected items, in the order they were selected.
		/// </summary>
		private readonly List<object> _selectedKeys = new List<object>();

		private object _activeItem;
		private XamTreeItem _mouseOverItem;
		private XamTreeItemsCollection _xamTreeItems;

		private XamTreeItem _pressedItem;
		private Point _pressPosition;
		private bool _isDragging;
		private XamTreeItem _dragItem;
		private object _dragContent;
		private XamTreeItem _dropTargetItem;
		private DropPosition? _dropPosition;
		private XamTreeItem _refusedTargetItem;

		#endregion //Members

		#region Constructors

		/// <summary>
		/// Creates an instance of the XamTree class.
		/// </summary>
		public XamTree()
		{
			this.DefaultStyleKey = typeof(XamTree);
		}

		#endregion //Constructors

		#region Base Class Overrides

		/// <summary>
		/// Creates the container of an item: the content of <see cref="DefaultItemsContainer"/> when its root is a <see cref="XamTreeItem"/>,
		/// otherwise a new <see cref="XamTreeItem"/>.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			XamTreeItem item = null;
			if (this.DefaultItemsContainer != null)
			{
				item = this.DefaultItemsContainer.LoadContent() as XamTreeItem;
			}

			if (item != null)
			{
				item.IsGenerated = true;
				return item;
			}

			return new XamTreeItem(true);
		}

		/// <summary>
		/// Items that are <see cref="XamTreeItem"/>s are their own containers.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is XamTreeItem;
		}

		/// <summary>
		/// Registers the container of a root item and prepares it with the tree's templates.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			XamTreeItem container = element as XamTreeItem;
			if (container != null)
			{
				container.IsTempItem = false;
			}

			this.HandlePrepareContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Forgets the container of a root item that leaves the tree.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			XamTreeItem registered;
			if (item != null && _containers.TryGetValue(item, out registered) && registered == element)
			{
				_containers.Remove(item);
			}

			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Handles the navigation keys.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			this.InternalOnKeyDown(e);
		}

		/// <summary>
		/// Keeps where a press on the tree or its items began, for <see cref="IsPastDragDistance"/>.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			_pressPosition = e.GetPosition(this);
			base.OnPreviewMouseLeftButtonDown(e);
		}

		/// <summary>
		/// Starts the drag of a pressed item once the pointer has moved past the system drag distance, and moves a running drag.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_pressedItem != null && this.IsPastDragDistance(e))
			{
				XamTreeItem item = _pressedItem;
				_pressedItem = null;
				this.BeginDrag(item);
			}

			if (_isDragging)
			{
				this.MoveDrag(e);
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Drops a dragged item; a pressed item that was not dragged far enough gives the mouse back.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			if (_isDragging)
			{
				this.EndDrag(true);
				e.Handled = true;
			}
			else if (_pressedItem != null)
			{
				_pressedItem = null;
				this.ReleaseMouseCapture();
			}

			base.OnMouseLeftButtonUp(e);
		}

		/// <summary>
		/// Cancels a drag when something else takes the mouse from the tree (not when an item loses its own capture).
		/// </summary>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			if (e.OriginalSource == this)
			{
				_pressedItem = null;
				if (_isDragging)
				{
					this.EndDrag(false);
				}
			}

			base.OnLostMouseCapture(e);
		}

		/// <summary>
		/// Returns the automation peer of the tree.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new XamTreeAutomationPeer(this);
		}

		#endregion //Base Class Overrides

		#region Public Properties

		#region ActiveItem

		/// <summary>
		/// Gets or sets the active item: the key of an item (its data item, or the <see cref="XamTreeItem"/> itself when the data is a
		/// primitive value or a string). The change is offered to <see cref="ActiveItemChanging"/>, which can cancel it.
		/// </summary>
		public object ActiveItem
		{
			get
			{
				return _activeItem;
			}
			set
			{
				if (object.Equals(_activeItem, value))
				{
					return;
				}

				ActiveItemChangingEventArgs args = new ActiveItemChangingEventArgs { OldItem = _activeItem, NewItem = value };
				if (this.ActiveItemChanging != null)
				{
					this.ActiveItemChanging(this, args);
				}

				if (args.Cancel)
				{
					return;
				}

				XamTreeItem oldContainer = this.ResolveItem(_activeItem);
				_activeItem = value;

				if (oldContainer != null)
				{
					VisualStateManager.GoToState(oldContainer, "InActive", true);
				}

				XamTreeItem newContainer = this.ResolveItem(value);
				if (newContainer != null)
				{
					VisualStateManager.GoToState(newContainer, "Active", true);
				}
			}
		}

		#endregion //ActiveItem

		#region MouseOverItem

		/// <summary>
		/// Gets or sets the item under the mouse; the item that stops being it shows its state again.
		/// </summary>
		public XamTreeItem MouseOverItem
		{
			get
			{
				return _mouseOverItem;
			}
			set
			{
				XamTreeItem oldItem = _mouseOverItem;
				_mouseOverItem = value;

				if (oldItem != null && oldItem != value)
				{
					oldItem.EnsureCommonVisualState();
				}
			}
		}

		#endregion //MouseOverItem

		#region XamTreeItems

		/// <summary>
		/// Gets the containers of the root items.
		/// </summary>
		public XamTreeItemsCollection XamTreeItems
		{
			get
			{
				if (_xamTreeItems == null)
				{
					_xamTreeItems = new XamTreeItemsCollection(this, null);
				}

				return _xamTreeItems;
			}
		}

		#endregion //XamTreeItems

		#region SelectionType

		/// <summary>
		/// Identifies the <see cref="SelectionType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionTypeProperty = DependencyProperty.Register(
			"SelectionType", typeof(ItemSelectionType), typeof(XamTree), new PropertyMetadata(ItemSelectionType.Single, SelectionTypeChanged));

		/// <summary>
		/// Gets or sets how many items can be selected: one (Single, the default), several (Extended, with Ctrl and Shift) or none.
		/// </summary>
		public ItemSelectionType SelectionType
		{
			get { return (ItemSelectionType)this.GetValue(SelectionTypeProperty); }
			set { this.SetValue(SelectionTypeProperty, value); }
		}

		private static void SelectionTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			XamTree tree = (XamTree)obj;
			ItemSelectionType selectionType = (ItemSelectionType)e.NewValue;

			// The selection is cut down to what the new type allows: none, or the last selected item.
			if (selectionType == ItemSelectionType.None)
			{
				tree.ClearSelection();
			}
			else if (selectionType == ItemSelectionType.Single && tree._selectedKeys.Count > 1)
			{
				tree.UnselectAllBut(tree._selectedKeys[tree._selectedKeys.Count - 1]);
			}
		}

		#endregion //SelectionType

		#region CheckBoxMode

		/// <summary>
		/// Identifies the <see cref="CheckBoxMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxModeProperty = DependencyProperty.Register(
			"CheckBoxMode", typeof(CheckBoxMode), typeof(XamTree), new PropertyMetadata(CheckBoxMode.Manual));

		/// <summary>
		/// Gets or sets whether the check state of an item is set on its own (Manual, the default) or passed down to the item's
		/// descendants and summed up by its ancestors (Auto).
		/// </summary>
		public CheckBoxMode CheckBoxMode
		{
			get { return (CheckBoxMode)this.GetValue(CheckBoxModeProperty); }
			set { this.SetValue(CheckBoxModeProperty, value); }
		}

		#endregion //CheckBoxMode

		#region CheckBoxVisibility

		/// <summary>
		/// Identifies the <see cref="CheckBoxVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register(
			"CheckBoxVisibility", typeof(ExtendedVisibility), typeof(XamTree), new PropertyMetadata(ExtendedVisibility.Collapsed, CheckBoxVisibilityChanged));

		/// <summary>
		/// Gets or sets the visibility of the items' check boxes, for the items that set none of their own. Collapsed by default.
		/// </summary>
		public ExtendedVisibility CheckBoxVisibility
		{
			get { return (ExtendedVisibility)this.GetValue(CheckBoxVisibilityProperty); }
			set { this.SetValue(CheckBoxVisibilityProperty, value); }
		}

		private static void CheckBoxVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			foreach (XamTreeItem item in ((XamTree)obj).RegisteredContainers)
			{
				item.UpdateCheckBoxVisiblity();
			}
		}

		#endregion //CheckBoxVisibility

		#region CheckBoxStyle

		/// <summary>
		/// Identifies the <see cref="CheckBoxStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxStyleProperty = DependencyProperty.Register(
			"CheckBoxStyle", typeof(Style), typeof(XamTree), new PropertyMetadata(null, CheckBoxStyleChanged));

		/// <summary>
		/// Gets or sets the style of the items' check boxes, for the items that set none of their own.
		/// </summary>
		public Style CheckBoxStyle
		{
			get { return (Style)this.GetValue(CheckBoxStyleProperty); }
			set { this.SetValue(CheckBoxStyleProperty, value); }
		}

		private static void CheckBoxStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			foreach (XamTreeItem item in ((XamTree)obj).RegisteredContainers)
			{
				if (item.CheckBox != null && item.CheckBoxStyle == null)
				{
					item.CheckBox.Style = (Style)e.NewValue;
				}
			}
		}

		#endregion //CheckBoxStyle

		#region IsCheckBoxThreeState

		/// <summary>
		/// Identifies the <see cref="IsCheckBoxThreeState"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCheckBoxThreeStateProperty = DependencyProperty.Register(
			"IsCheckBoxThreeState", typeof(bool), typeof(XamTree), new PropertyMetadata(false, IsCheckBoxThreeStateChanged));

		/// <summary>
		/// Gets or sets whether a click on an item's check box also reaches the indeterminate state.
		/// </summary>
		public bool IsCheckBoxThreeState
		{
			get { return (bool)this.GetValue(IsCheckBoxThreeStateProperty); }
			set { this.SetValue(IsCheckBoxThreeStateProperty, value); }
		}

		private static void IsCheckBoxThreeStateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			foreach (XamTreeItem item in ((XamTree)obj).RegisteredContainers)
			{
				item.UpdateCheckBoxIsThreeState((bool)e.NewValue);
			}
		}

		#endregion //IsCheckBoxThreeState

		#region IsDraggable

		/// <summary>
		/// Identifies the <see cref="IsDraggable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDraggableProperty = DependencyProperty.Register(
			"IsDraggable", typeof(bool), typeof(XamTree), new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets whether the items can be dragged, for the items that set none of their own.
		/// </summary>
		public bool IsDraggable
		{
			get { return (bool)this.GetValue(IsDraggableProperty); }
			set { this.SetValue(IsDraggableProperty, value); }
		}

		#endregion //IsDraggable

		#region ExpandedIconTemplate

		/// <summary>
		/// Identifies the <see cref="ExpandedIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedIconTemplateProperty = DependencyProperty.Register(
			"ExpandedIconTemplate", typeof(DataTemplate), typeof(XamTree), new PropertyMetadata(null, ExpandedIconTemplateChanged));

		/// <summary>
		/// Gets or sets the template of the icon of expanded items, for the items that set no icon of their own.
		/// </summary>
		public DataTemplate ExpandedIconTemplate
		{
			get { return (DataTemplate)this.GetValue(ExpandedIconTemplateProperty); }
			set { this.SetValue(ExpandedIconTemplateProperty, value); }
		}

		private static void ExpandedIconTemplateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			foreach (XamTreeItem item in ((XamTree)obj).RegisteredContainers)
			{
				item.UpdateExpandedTemplate((DataTemplate)e.NewValue);
			}
		}

		#endregion //ExpandedIconTemplate

		#region CollapsedIconTemplate

		/// <summary>
		/// Identifies the <see cref="CollapsedIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CollapsedIconTemplateProperty = DependencyProperty.Register(
			"CollapsedIconTemplate", typeof(DataTemplate), typeof(XamTree), new PropertyMetadata(null, CollapsedIconTemplateChanged));

		/// <summary>
		/// Gets or sets the template of the icon of collapsed items, for the items that set no icon of their own.
		/// </summary>
		public DataTemplate CollapsedIconTemplate
		{
			get { return (DataTemplate)this.GetValue(CollapsedIconTemplateProperty); }
			set { this.SetValue(CollapsedIconTemplateProperty, value); }
		}

		private static void CollapsedIconTemplateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			foreach (XamTreeItem item in ((XamTree)obj).RegisteredContainers)
			{
				item.UpdateCollapsedTemplate((DataTemplate)e.NewValue);
			}
		}

		#endregion //CollapsedIconTemplate

		#region DefaultItemsContainer

		/// <summary>
		/// Identifies the <see cref="DefaultItemsContainer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultItemsContainerProperty = DependencyProperty.Register(
			"DefaultItemsContainer", typeof(DataTemplate), typeof(XamTree), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the template whose root, a <see cref="XamTreeItem"/>, is the container of each item made from data. It is handed
		/// down to the items that set none of their own.
		/// </summary>
		public DataTemplate DefaultItemsContainer
		{
			get { return (DataTemplate)this.GetValue(DefaultItemsContainerProperty); }
			set { this.SetValue(DefaultItemsContainerProperty, value); }
		}

		#endregion //DefaultItemsContainer

		#region HierarchicalItemTemplate

		/// <summary>
		/// Identifies the <see cref="HierarchicalItemTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HierarchicalItemTemplateProperty = DependencyProperty.Register(
			"HierarchicalItemTemplate", typeof(HierarchicalDataTemplate), typeof(XamTree), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the template of the root level when the tree is built from hierarchical data.
		/// </summary>
		public HierarchicalDataTemplate HierarchicalItemTemplate
		{
			get { return (HierarchicalDataTemplate)this.GetValue(HierarchicalItemTemplateProperty); }
			set { this.SetValue(HierarchicalItemTemplateProperty, value); }
		}

		#endregion //HierarchicalItemTemplate

		#endregion //Public Properties

		#region Private Properties

		/// <summary>
		/// The containers in the registry, copied so that the caller may change the registry.
		/// </summary>
		private List<XamTreeItem> RegisteredContainers
		{
			get { return new List<XamTreeItem>(_containers.Values); }
		}

		#endregion //Private Properties

		#region Events

		/// <summary>
		/// Occurs before an item expands or collapses; the change can be cancelled.
		/// </summary>
		public event EventHandler<ExpansionChangingEventArgs> ItemExpansionChanging;

		/// <summary>
		/// Occurs after an item has expanded or collapsed.
		/// </summary>
		public event EventHandler<ExpansionChangedEventArgs> ItemExpansionChanged;

		/// <summary>
		/// Occurs before the check state of an item changes; the change can be cancelled.
		/// </summary>
		public event EventHandler<CheckChangingEventArgs> ItemCheckChanging;

		/// <summary>
		/// Occurs after the check state of an item has changed.
		/// </summary>
		public event EventHandler<CheckChangedEventArgs> ItemCheckChanged;

		/// <summary>
		/// Occurs before the active item changes; the change can be cancelled.
		/// </summary>
		public event EventHandler<ActiveItemChangingEventArgs> ActiveItemChanging;

		/// <summary>
		/// Occurs when the dragging of an item starts; it can be cancelled, and its handlers can set the dragged content.
		/// </summary>
		public event EventHandler<DragStartEventArgs> DragStart;

		/// <summary>
		/// Occurs when a dragged item enters another item; cancelling it refuses that item as the drop target.
		/// </summary>
		public event EventHandler<DragEnterEventArgs> DragEnter;

		/// <summary>
		/// Occurs when a dragged item leaves the item it was over.
		/// </summary>
		public event EventHandler<DragLeaveEventArgs> DragLeave;

		/// <summary>
		/// Occurs when a dragged item moves.
		/// </summary>
		public event EventHandler<DragMoveEventArgs> DragMove;

		/// <summary>
		/// Occurs when the dragging of an item is cancelled.
		/// </summary>
		public event EventHandler<DragCanceledEventArgs> DragCanceled;

		/// <summary>
		/// Occurs when a dragged item is dropped, before the tree moves (or copies) it.
		/// </summary>
		public event EventHandler<DroppedEventArgs> Dropped;

		/// <summary>
		/// Occurs when the dragging of an item has ended, and tells what was done.
		/// </summary>
		public event EventHandler<DragEndedEventArgs> DragEnded;

		#endregion //Events

		#region Public Methods

		/// <summary>
		/// Unselects every item.
		/// </summary>
		public void ClearSelection()
		{
			foreach (object key in new List<object>(_selectedKeys))
			{
				this.UnselectItem(key);
			}
		}

		/// <summary>
		/// Returns the containers of the selected items that have one.
		/// </summary>
		public List<XamTreeItem> GetSelectedXamTreeItems()
		{
			List<XamTreeItem> items = new List<XamTreeItem>(_selectedKeys.Count);
			foreach (object key in _selectedKeys)
			{
				XamTreeItem item = this.ResolveItem(key);
				if (item != null)
				{
					items.Add(item);
				}
			}

			return items;
		}

		/// <summary>
		/// Returns the <see cref="XamTreeItem"/> of a data item, or the item itself when it is a <see cref="XamTreeItem"/>.
		/// </summary>
		/// <param name="item">A data item of the tree, or a key of an item.</param>
		/// <returns>The container, or null when the data item has none.</returns>
		public XamTreeItem ResolveXamTreeItem(object item)
		{
			return this.ResolveItem(item);
		}

		#endregion //Public Methods

		#region Internal Methods

		#region Containers

		/// <summary>
		/// Returns the container of a data item or key: the item itself when it is a <see cref="XamTreeItem"/> (joined to the tree first
		/// when it was declared and not prepared yet), else the registered container, else the root container the generator made for it.
		/// </summary>
		internal XamTreeItem ResolveItem(object item)
		{
			if (item == null)
			{
				return null;
			}

			XamTreeItem container = item as XamTreeItem;
			if (container != null)
			{
				if (container.XamTree == null)
				{
					this.JoinDeclaredItem(container);
				}

				return container;
			}

			if (_containers.TryGetValue(item, out container))
			{
				return container;
			}

			return this.ItemContainerGenerator.ContainerFromItem(item) as XamTreeItem;
		}

		/// <summary>
		/// Registers the container of a data item. A temporary container (made for an item not shown yet) never takes the place of a
		/// realized one: the realized one is returned instead. A realized container that takes the place of a temporary one takes over
		/// its check state, which may have been set while the item was not shown.
		/// </summary>
		/// <param name="container">The container made for the item.</param>
		/// <param name="item">The data item.</param>
		/// <param name="defaultItemsContainer">The template the container hands down to its own children, if it has none.</param>
		/// <returns>The container to prepare.</returns>
		internal XamTreeItem RegisterXamTreeNode(XamTreeItem container, object item, DataTemplate defaultItemsContainer)
		{
			if (item != null)
			{
				XamTreeItem existing;
				if (_containers.TryGetValue(item, out existing) && existing != container)
				{
					if (container.IsTempItem && !existing.IsTempItem)
					{
						return existing;
					}

					if (existing.IsTempItem && existing.IsChecked != container.IsChecked)
					{
						container.IsChecked = existing.IsChecked;
					}
				}

				_containers[item] = container;
			}

			if (container.DefaultItemsContainer == null && defaultItemsContainer != null)
			{
				container.DefaultItemsContainer = defaultItemsContainer;
			}

			// The key is worked out as XamTreeItem.DataResolved does, since the container has no data yet.
			object key = item != null && (item.GetType().IsPrimitive || item is string) ? container : item;
			if (key != null && _selectedKeys.Contains(key) && !container.IsSelected)
			{
				container.IsSelected = true;
			}

			return container;
		}

		/// <summary>
		/// Prepares a container the way the generator does, without ending its temporary state.
		/// </summary>
		internal void CallPrepareContainerForItemOverride(DependencyObject element, object item)
		{
			this.HandlePrepareContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Returns the panel that holds the containers of the owner's children, or of the root items when the owner is null.
		/// </summary>
		internal Panel ResolveItemItemsPanel(XamTreeItem owner)
		{
			ItemsControl host = (ItemsControl)owner ?? this;
			ItemsPresenter presenter = FindItemsPresenter(host, host);
			if (presenter != null && VisualTreeHelper.GetChildrenCount(presenter) > 0)
			{
				return VisualTreeHelper.GetChild(presenter, 0) as Panel;
			}

			return null;
		}

		#endregion //Containers

		#region Selection

		/// <summary>
		/// Returns whether the item with the given key is selected.
		/// </summary>
		internal bool IsItemSelected(object key)
		{
			return key != null && _selectedKeys.Contains(key);
		}

		/// <summary>
		/// Selects the item with the given key, as <see cref="SelectionType"/> allows. A click (fromUserInteraction) in Extended mode adds
		/// to the selection with Ctrl (or takes the item out if it was selected) and selects the range from the active item with Shift;
		/// any other selection in Single mode, and a plain click, leave the item as the only one selected.
		/// </summary>
		internal void SelectItem(object key, bool fromUserInteraction)
		{
			if (key == null || this.SelectionType == ItemSelectionType.None)
			{
				return;
			}

			if (this.SelectionType == ItemSelectionType.Extended)
			{
				ModifierKeys modifiers = fromUserInteraction ? Keyboard.Modifiers : ModifierKeys.None;

				if ((modifiers & ModifierKeys.Shift) != 0 && this.ResolveItem(_activeItem) != null)
				{
					this.SelectRange(this.ResolveItem(_activeItem), key);
					return;
				}

				if ((modifiers & ModifierKeys.Control) != 0)
				{
					if (this.IsItemSelected(key))
					{
						this.UnselectItem(key);
					}
					else
					{
						this.AddToSelection(key);
					}

					return;
				}

				if (!fromUserInteraction)
				{
					this.AddToSelection(key);
					return;
				}
			}

			this.AddToSelection(key);
			this.UnselectAllBut(key);
		}

		/// <summary>
		/// Unselects the item with the given key.
		/// </summary>
		internal void UnselectItem(object key)
		{
			if (!_selectedKeys.Remove(key))
			{
				return;
			}

			XamTreeItem container = this.ResolveItem(key);
			if (container != null)
			{
				container.IsSelected = false;
				container.EnsureCommonVisualState();
			}
		}

		#endregion //Selection

		#region Expansion and Checking

		/// <summary>
		/// Offers an expansion change of the item to <see cref="ItemExpansionChanging"/>.
		/// </summary>
		/// <returns>True if the change is cancelled.</returns>
		internal bool OnItemExpansionChanging(XamTreeItem item, bool isExpanded)
		{
			ExpansionChangingEventArgs args = new ExpansionChangingEventArgs { IsExpanded = isExpanded, SourceItem = item.Data ?? item };
			if (this.ItemExpansionChanging != null)
			{
				this.ItemExpansionChanging(this, args);
			}

			return args.Cancel;
		}

		/// <summary>
		/// Raises <see cref="ItemExpansionChanged"/>.
		/// </summary>
		internal void OnItemExpansionChanged(XamTreeItem item, bool isExpanded)
		{
			if (this.ItemExpansionChanged != null)
			{
				this.ItemExpansionChanged(this, new ExpansionChangedEventArgs { IsExpanded = isExpanded, SourceItem = item.Data ?? item });
			}
		}

		/// <summary>
		/// Offers a check change of the item with the given key to <see cref="ItemCheckChanging"/>.
		/// </summary>
		/// <returns>True if the change is cancelled.</returns>
		internal bool OnItemCheckChanging(object key, bool? isChecked)
		{
			CheckChangingEventArgs args = new CheckChangingEventArgs { Item = key, IsChecked = isChecked };
			if (this.ItemCheckChanging != null)
			{
				this.ItemCheckChanging(this, args);
			}

			return args.Cancel;
		}

		/// <summary>
		/// Raises <see cref="ItemCheckChanged"/>.
		/// </summary>
		internal void OnItemCheckChanged(object key, bool? isChecked)
		{
			if (this.ItemCheckChanged != null)
			{
				this.ItemCheckChanged(this, new CheckChangedEventArgs { Item = key, IsChecked = isChecked });
			}
		}

		#endregion //Expansion and Checking

		#region ScrollItemIntoView

		/// <summary>
		/// Expands the item's ancestors and scrolls the item's header into view; an item that is not loaded yet is scrolled when it loads.
		/// </summary>
		internal void ScrollItemIntoView(XamTreeItem item)
		{
			XamTreeItem parent = this.ResolveItem(item.ParentItem);
			while (parent != null)
			{
				if (!parent.IsExpanded)
				{
					parent.IsExpanded = true;
				}

				parent = this.ResolveItem(parent.ParentItem);
			}

			if (item.IsTempItem && item.Data != null)
			{
				// A temporary container stands for an item that was not shown: the expansion above realizes its container.
				this.UpdateLayout();
				item = this.ResolveItem(item.Data) ?? item;
			}

			if (!item.IsLoaded)
			{
				item.ScrollToViewWhenLoaded = true;
				return;
			}

			FrameworkElement header = item.HeaderElement ?? item;
			header.BringIntoView();
		}

		#endregion //ScrollItemIntoView

		#region Keyboard

		/// <summary>
		/// Handles the keys for the tree and its items: Up, Down, Home and End move the active item (and the selection, unless Ctrl is held;
		/// with Shift in Extended mode the range); Right and Add expand the active item or move to its first child, Left and Subtract
		/// collapse it or move to its parent; Space checks or unchecks it when it shows a check box, else selects it; Escape cancels a drag.
		/// </summary>
		internal void InternalOnKeyDown(KeyEventArgs e)
		{
			if (e.Handled)
			{
				return;
			}

			if (_isDragging)
			{
				if (e.Key == Key.Escape)
				{
					this.EndDrag(false);
					e.Handled = true;
				}

				return;
			}

			List<XamTreeItem> visibleItems = this.GetVisibleItems();
			if (visibleItems.Count == 0)
			{
				return;
			}

			XamTreeItem active = this.ResolveItem(_activeItem);
			int index = active != null ? visibleItems.IndexOf(active) : -1;
			XamTreeItem next = null;

			switch (e.Key)
			{
				case Key.Up:
					next = index > 0 ? visibleItems[index - 1] : visibleItems[0];
					break;

				case Key.Down:
					next = index < visibleItems.Count - 1 ? visibleItems[index + 1] : visibleItems[index];
					break;

				case Key.Home:
					next = visibleItems[0];
					break;

				case Key.End:
					next = visibleItems[visibleItems.Count - 1];
					break;

				case Key.Right:
				case Key.Add:
					if (index < 0)
					{
						next = visibleItems[0];
					}
					else if (active.HasChildren && !active.IsExpanded)
					{
						active.IsExpanded = true;
					}
					else if (active.HasChildren && index < visibleItems.Count - 1)
					{
						next = visibleItems[index + 1];
					}

					break;

				case Key.Left:
				case Key.Subtract:
					if (index < 0)
					{
						next = visibleItems[0];
					}
					else if (active.HasChildren && active.IsExpanded)
					{
						active.IsExpanded = false;
					}
					else
					{
						next = this.ResolveItem(active.ParentItem);
					}

					break;

				case Key.Space:
					if (index < 0)
					{
						next = visibleItems[0];
					}
					else if (active.CheckBoxVisibilityResolved == ExtendedVisibility.Visible && active.IsEnabled)
					{
						active.IsChecked = active.IsChecked == false ? true : (active.IsChecked == true && this.IsCheckBoxThreeState ? (bool?)null : false);
					}
					else
					{
						this.SelectItem(active.DataResolved, true);
					}

					break;

				default:
					return;
			}

			if (next != null)
			{
				object key = next.DataResolved;
				if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
				{
					this.SelectItem(key, true);
				}

				this.ActiveItem = key;
				this.ScrollItemIntoView(next);
			}

			e.Handled = true;
		}

		#endregion //Keyboard

		#region Dragging

		/// <summary>
		/// Returns whether the pointer has moved past the system drag distance from where the last press began. WPF raises a mouse move
		/// whenever the mouse is captured, so a pressed item keeps its press (a release navigates) until this is true.
		/// </summary>
		internal bool IsPastDragDistance(MouseEventArgs e)
		{
			Vector moved = e.GetPosition(this) - _pressPosition;
			return Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance;
		}

		/// <summary>
		/// Takes the mouse for a drag of the pressed item, which hands itself over once the pointer has moved past the system drag distance.
		/// The drag starts at the next mouse move past that distance (WPF raises one when the mouse is captured), unless a <see cref="DragStart"/>
		/// handler cancels it; it runs until the item is dropped (the button is released) or the drag is cancelled (Escape, or the mouse
		/// is taken away).
		/// </summary>
		internal void StartDrag(XamTreeItem item)
		{
			if (_isDragging || item == null)
			{
				return;
			}

			_pressedItem = item;
			if (!this.CaptureMouse())
			{
				_pressedItem = null;
			}
		}

		#endregion //Dragging

		#endregion //Internal Methods

		#region Private Methods

		private void HandlePrepareContainerForItemOverride(DependencyObject element, object item)
		{
			// As in XamTreeItem: the registered container is prepared as a root item with the tree's templates.
			XamTreeItem container = element as XamTreeItem;
			if (container != null)
			{
				container = this.RegisterXamTreeNode(container, item, this.DefaultItemsContainer);
				container.PrepareContent(this, null, item, this.ItemTemplate, this.HierarchicalItemTemplate, null, this.DisplayMemberPath);
			}
			else
			{
				base.PrepareContainerForItemOverride(element, item);
			}
		}

		/// <summary>
		/// Prepares a declared item that the generator has not prepared yet (its parent is collapsed, or not laid out yet) as its parent
		/// would, its parent first, so that it has its tree, parent item and data. An item that is not declared in this tree stays as it is.
		/// </summary>
		private void JoinDeclaredItem(XamTreeItem item)
		{
			ItemsControl host = ItemsControlFromItemContainer(item);
			XamTreeItem parent = this.ResolveItem(host as XamTreeItem);
			if (host == this)
			{
				this.CallPrepareContainerForItemOverride(item, item);
			}
			else if (parent != null && parent.XamTree == this)
			{
				parent.CallPrepareContainerForItemOverride(item, item);
			}
		}

		private static ItemsPresenter FindItemsPresenter(DependencyObject parent, ItemsControl host)
		{
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				ItemsPresenter presenter = child as ItemsPresenter;
				if (presenter != null && presenter.TemplatedParent == host)
				{
					return presenter;
				}

				// The presenters of nested items belong to those items and are not searched.
				if (child is XamTreeItem)
				{
					continue;
				}

				presenter = FindItemsPresenter(child, host);
				if (presenter != null)
				{
					return presenter;
				}
			}

			return null;
		}

		private void AddToSelection(object key)
		{
			if (!_selectedKeys.Contains(key))
			{
				_selectedKeys.Add(key);
			}

			XamTreeItem container = this.ResolveItem(key);
			if (container != null)
			{
				container.IsSelected = true;
				container.EnsureCommonVisualState();
			}
		}

		private void UnselectAllBut(object key)
		{
			foreach (object selectedKey in new List<object>(_selectedKeys))
			{
				if (!object.Equals(selectedKey, key))
				{
					this.UnselectItem(selectedKey);
				}
			}
		}

		/// <summary>
		/// Leaves selected exactly the shown items from one item to the one with the given key, in either direction.
		/// </summary>
		private void SelectRange(XamTreeItem from, object toKey)
		{
			List<XamTreeItem> visibleItems = this.GetVisibleItems();
			int start = visibleItems.IndexOf(from);
			int end = visibleItems.IndexOf(this.ResolveItem(toKey));
			if (start < 0 || end < 0)
			{
				this.AddToSelection(toKey);
				return;
			}

			if (start > end)
			{
				int swap = start;
				start = end;
				end = swap;
			}

			List<object> rangeKeys = new List<object>();
			for (int i = start; i <= end; i++)
			{
				rangeKeys.Add(visibleItems[i].DataResolved);
			}

			foreach (object selectedKey in new List<object>(_selectedKeys))
			{
				if (!rangeKeys.Contains(selectedKey))
				{
					this.UnselectItem(selectedKey);
				}
			}

			foreach (object rangeKey in rangeKeys)
			{
				this.AddToSelection(rangeKey);
			}
		}

		/// <summary>
		/// The realized items that are shown, from top to bottom: the root items and the children of expanded items.
		/// </summary>
		private List<XamTreeItem> GetVisibleItems()
		{
			List<XamTreeItem> items = new List<XamTreeItem>();
			AddVisibleItems(this, items);
			return items;
		}

		private static void AddVisibleItems(ItemsControl host, List<XamTreeItem> items)
		{
			for (int i = 0; i < host.Items.Count; i++)
			{
				XamTreeItem item = host.ItemContainerGenerator.ContainerFromIndex(i) as XamTreeItem;
				if (item == null || item.Visibility != Visibility.Visible)
				{
					continue;
				}

				items.Add(item);
				if (item.IsExpanded)
				{
					AddVisibleItems(item, items);
				}
			}
		}

		/// <summary>
		/// Starts dragging the item, unless a <see cref="DragStart"/> handler cancels it; a cancelled drag gives the mouse back.
		/// </summary>
		private void BeginDrag(XamTreeItem item)
		{
			DragStartEventArgs args = new DragStartEventArgs { SourceItem = item.Data ?? item, DragContent = item.Data ?? item };
			if (this.DragStart != null)
			{
				this.DragStart(this, args);
			}

			if (args.Cancel)
			{
				this.ReleaseMouseCapture();
				return;
			}

			_dragItem = item;
			_dragContent = args.DragContent;
			_dropTargetItem = null;
			_dropPosition = null;
			_refusedTargetItem = null;
			_isDragging = true;
		}

		/// <summary>
		/// Finds the item under the pointer and where on it a drop would go: the top quarter of its header puts the dragged item before it,
		/// the bottom quarter after it, the rest onto it. The dragged item and its descendants cannot be dropped on.
		/// </summary>
		private void MoveDrag(MouseEventArgs e)
		{
			Point position = e.GetPosition(this);
			XamTreeItem target = null;
			DropPosition? dropPosition = null;

			HitTestResult hit = VisualTreeHelper.HitTest(this, position);
			if (hit != null)
			{
				target = this.FindOwningItem(hit.VisualHit);
				if (target != null && (target == _dragItem || this.IsDescendantOf(target, _dragItem) || target == _refusedTargetItem))
				{
					target = null;
				}
				else if (target != null)
				{
					FrameworkElement header = target.HeaderElement ?? target;
					double y = e.GetPosition(header).Y;
					double height = header.ActualHeight;
					dropPosition = y < height / 4 ? DropPosition.DropBefore : (y > height * 3 / 4 ? DropPosition.DropAfter : DropPosition.DropOnto);
				}
				else if (position.X >= 0 && position.Y >= 0 && position.X <= this.ActualWidth && position.Y <= this.ActualHeight)
				{
					// An empty area of the tree: the item goes after the last root item.
					dropPosition = DropPosition.DropAfter;
				}
			}

			if (target != _dropTargetItem)
			{
				if (_dropTargetItem != null)
				{
					VisualStateManager.GoToState(_dropTargetItem, "NoDrop", true);
					if (this.DragLeave != null)
					{
						this.DragLeave(this, new DragLeaveEventArgs { SourceItem = _dragItem.Data ?? _dragItem, TargetItem = _dropTargetItem.Data ?? _dropTargetItem });
					}
				}

				_dropTargetItem = null;

				if (target != null)
				{
					DragEnterEventArgs enterArgs = new DragEnterEventArgs { SourceItem = _dragItem.Data ?? _dragItem, TargetItem = target.Data ?? target };
					if (this.DragEnter != null)
					{
						this.DragEnter(this, enterArgs);
					}

					if (enterArgs.Cancel)
					{
						_refusedTargetItem = target;
						dropPosition = null;
					}
					else
					{
						_dropTargetItem = target;
					}
				}
			}

			_dropPosition = dropPosition;
			if (_dropTargetItem != null && dropPosition.HasValue)
			{
				VisualStateManager.GoToState(_dropTargetItem, dropPosition.Value.ToString(), true);
			}

			if (this.DragMove != null)
			{
				this.DragMove(this, new DragMoveEventArgs { SourceItem = _dragItem.Data ?? _dragItem, CursorPosition = position });
			}
		}

		/// <summary>
		/// Ends the drag. A drop where a drop position was found raises <see cref="Dropped"/> and puts the item there; otherwise the drag
		/// is cancelled. <see cref="DragEnded"/> tells what was done.
		/// </summary>
		private void EndDrag(bool drop)
		{
			XamTreeItem source = _dragItem;
			object dragContent = _dragContent;
			XamTreeItem target = _dropTargetItem;
			DropPosition? dropPosition = _dropPosition;

			_isDragging = false;
			_dragItem = null;
			_dragContent = null;
			_dropTargetItem = null;
			_dropPosition = null;
			_refusedTargetItem = null;

			if (this.IsMouseCaptured)
			{
				this.ReleaseMouseCapture();
			}

			if (target != null)
			{
				VisualStateManager.GoToState(target, "NoDrop", true);
			}

			object sourceItem = source.Data ?? source;
			object targetItem = target != null ? (target.Data ?? target) : null;

			if (!drop || !dropPosition.HasValue)
			{
				if (this.DragCanceled != null)
				{
					this.DragCanceled(this, new DragCanceledEventArgs { SourceItem = sourceItem });
				}

				if (this.DragEnded != null)
				{
					this.DragEnded(this, new DragEndedEventArgs { SourceItem = sourceItem, TargetItem = targetItem, DragOperation = DragAction.Invalid });
				}

				return;
			}

			if (this.Dropped != null)
			{
				this.Dropped(this, new DroppedEventArgs { DropPosition = dropPosition.Value, SourceItem = sourceItem, TargetItem = targetItem });
			}

			DragAction dragAction = this.DropItem(source, dragContent, target, dropPosition.Value);

			if (this.DragEnded != null)
			{
				this.DragEnded(this, new DragEndedEventArgs { SourceItem = sourceItem, TargetItem = targetItem, DragOperation = dragAction });
			}
		}

		/// <summary>
		/// Puts the dragged content before or after the target, or last among the target's children (without a target, last among the
		/// root items), in the list that holds them (the host's items source, or its items). When the content is the source item's data,
		/// the data is moved there from its own list; when a <see cref="DragStart"/> handler gave other content, that content is added
		/// and the source item stays.
		/// </summary>
		/// <returns>What was done: Move, Copy, or Invalid when a list cannot be changed.</returns>
		private DragAction DropItem(XamTreeItem source, object content, XamTreeItem target, DropPosition dropPosition)
		{
			object data = source.Data ?? source;
			bool isMove = object.Equals(content, data);

			ItemsControl destinationHost;
			int destinationIndex;
			if (target == null)
			{
				destinationHost = this;
				destinationIndex = -1;
			}
			else if (dropPosition == DropPosition.DropOnto)
			{
				destinationHost = target;
				destinationIndex = -1;
			}
			else
			{
				destinationHost = this.ResolveItem(target.ParentItem) ?? (ItemsControl)this;
				destinationIndex = destinationHost.Items.IndexOf(target.Data ?? target);
				if (dropPosition == DropPosition.DropAfter)
				{
					destinationIndex++;
				}
			}

			IList destinationList = EditableItems(destinationHost);
			if (destinationList == null || content == null)
			{
				return DragAction.Invalid;
			}

			if (isMove)
			{
				IList sourceList = EditableItems(this.ResolveItem(source.ParentItem) ?? (ItemsControl)this);
				int sourceIndex = sourceList != null ? sourceList.IndexOf(data) : -1;
				if (sourceIndex < 0)
				{
					return DragAction.Invalid;
				}

				sourceList.RemoveAt(sourceIndex);
				if (sourceList == destinationList && sourceIndex < destinationIndex)
				{
					destinationIndex--;
				}
			}

			if (destinationIndex < 0 || destinationIndex > destinationList.Count)
			{
				destinationIndex = destinationList.Count;
			}

			destinationList.Insert(destinationIndex, content);
			return isMove ? DragAction.Move : DragAction.Copy;
		}

		/// <summary>
		/// The list that holds the host's items: its items source when it is bound to one, else its items; null when it cannot be changed.
		/// </summary>
		private static IList EditableItems(ItemsControl host)
		{
			IList list = host.ItemsSource != null ? host.ItemsSource as IList : host.Items;
			return list != null && !list.IsReadOnly && !list.IsFixedSize ? list : null;
		}

		private XamTreeItem FindOwningItem(DependencyObject element)
		{
			for (DependencyObject current = element; current != null && current != this; current = VisualTreeHelper.GetParent(current))
			{
				XamTreeItem item = current as XamTreeItem;
				if (item != null && item.XamTree == this)
				{
					return item;
				}
			}

			return null;
		}

		private bool IsDescendantOf(XamTreeItem item, XamTreeItem ancestor)
		{
			XamTreeItem parent = this.ResolveItem(item.ParentItem);
			while (parent != null)
			{
				if (parent == ancestor)
				{
					return true;
				}

				parent = this.ResolveItem(parent.ParentItem);
			}

			return false;
		}

		#endregion //Private Methods
	}
}
