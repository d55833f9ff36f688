/*
 * Implements one node of the XamTree control. The node wraps a data item, or is itself the item,
 * and builds its header from templates, a display member path or the data. It mirrors expansion,
 * selection, activation and check state into visual states and into the owning tree. The tree
 * hands the node its tree, parent and data through PrepareContent; until then most members fall
 * back to defaults because _tree is null. Child containers come from GetContainerForItemOverride
 * and HandlePrepareContainerForItemOverride, which register each child with the tree and prepare
 * it the same way. Expansion, selection and check changes are offered to the tree first, and the
 * tree can veto them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Browser;
using System.Windows.Automation.Peers;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Represents an item in a XamTree control
	/// </summary>
    [TemplateVisualState(Name = "DropAfter", GroupName = "DropStates")]
    [TemplatePart(Name = "CollapsedIcon", Type = typeof(ContentControl))]
    [TemplatePart(Name = "CheckBox", Type = typeof(CheckBox))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Selected", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Expanded", GroupName = "ExpansionStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "ExpansionStates")]
    [TemplateVisualState(Name = "Active", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "InActive", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "NoDrop", GroupName = "DropStates")]
    [TemplateVisualState(Name = "DropOnto", GroupName = "DropStates")]
    [TemplateVisualState(Name = "DropBefore", GroupName = "DropStates")]
    [TemplatePart(Name = "ExpansionIndicator", Type = typeof(ExpansionIndicator))]
    [ContentProperty("Items")]
    [TemplatePart(Name = "Header", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "MouseHitArea", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "ExpandedIcon", Type = typeof(ContentControl))]
    public class XamTreeItem : ItemsControl, INotifyPropertyChanged, IProvidePropertyPersistenceSettings
	{
        /// <summary>
        /// Template parts looked up in OnApplyTemplate. Each one stays null when the template lacks
        /// the named part, and every use checks for that before touching it.
        /// </summary>
        private ContentControl _expandedIcon;
        private ContentControl _collapsedIcon;
        private FrameworkElement _contentContainer;
        private ExpansionIndicator _expansionIndicator;
        /// <summary>
        /// Parent data item passed in by PrepareContent, null for a root node. When walking upward
        /// for Level, Index and check propagation, the tree's ResolveItem turns it back into its
        /// container.
        /// </summary>
        private object _parentItem;
        /// <summary>
        /// Data item this node stands for, set only by PrepareContent. It can be this node itself
        /// when items are declared directly as XamTreeItem.
        /// </summary>
        private object _data;
        /// <summary>
        /// Item container style taken from a hierarchical template in PrepareContent.
        /// HandlePrepareContainerForItemOverride passes it on to the child containers.
        /// </summary>
        private Style _itemsStyle;
        /// <summary>
        /// Owning tree, null until PrepareContent runs. Most members check it and fall back to
        /// local defaults, or do nothing, while it is missing.
        /// </summary>
        private XamTree _tree;
        private CheckBox _checkBox;
        /// <summary>
        /// Set when the hit area gets a left press while a tree is present. The next mouse move
        /// past the drag distance (drag) or left button up (navigation) consumes it and clears it, so only one of the two
        /// can act on a press.
        /// </summary>
        private bool _isMouseDown = false;
        /// <summary>
        /// Guards IsExpandedChanged against its own rollback. When the tree vetoes an expansion
        /// change, the property is set back to the old value. This flag makes that second callback
        /// do nothing except clear the flag.
        /// </summary>
        private bool _cancelingPropertyChanged = false;
        /// <summary>
        /// Copy of the last applied check state. SetIsChecked compares incoming values against it,
        /// which tells a real change apart from the re-entrant calls that SetIsCheckedSilently
        /// causes when it writes the property.
        /// </summary>
        private bool? _isChecked = false;
        /// <summary>
        /// DateTime ticks of the last counted left press. OnMouseLeftButtonDown measures the gap
        /// from this value to detect a double click.
        /// </summary>
        private long _doubleClickTimeStamp = 0;
        /// <summary>
        /// Set by PrepareContent when the data item is itself a FrameworkElement. The Header is
        /// then assigned on the first MeasureOverride instead of during preparation.
        /// </summary>
        private bool _delayLoadingHeader = false;
        /// <summary>
        /// Records that IsChecked changed while no tree was attached. Because of it, the first
        /// SetIsChecked call made with a tree runs the tree notifications and relative propagation
        /// even if the value itself did not change.
        /// </summary>
        private bool _didntHaveParentWhenCheckedWasSet = false;


		#region Constructors

        /// <summary>
		/// Creates an instance of the XamTreeItem class
		/// </summary>
		public XamTreeItem()
        {
            // The default style key makes the theme's XamTreeItem template apply. The node is not
            // a tab stop; keyboard input reaches the tree instead, through OnKeyDown forwarding
            // and the focus moves in the mouse and checkbox handlers.
            DefaultStyleKey = typeof(XamTreeItem);
            IsTabStop = false;
            // Loaded serves a pending ScrollToViewWhenLoaded request. IsEnabledChanged refreshes
            // the CommonStates group so the Disabled state appears or clears.
            Loaded += new RoutedEventHandler(XamTreeItem_Loaded);
            IsEnabledChanged += new DependencyPropertyChangedEventHandler(XamTreeItem_IsEnabledChanged);
        }

        /// <summary>
        /// Used for containers created for generated items, which are marked IsGenerated.
        /// </summary>
        internal XamTreeItem(bool isGenerated) : this()
        {
            this.IsGenerated = isGenerated;
        }

		#endregion //Constructors

		#region Base Class Overrides

        /// <summary>
        /// Called when the template for the control is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Template parts are fetched first, since the checkbox, icons and indicator are set up
            // from current property values and the visual state calls below act on the new
            // template.
            EnsureExpandedIconIndicator();
            EnsureCollapsedIconIndicator();
            EnsureCheckBox();
            EnsureExpansionIndicator();
            HeaderElement = base.GetTemplateChild("Header") as FrameworkElement;

            // The expansion indicator is shown only when child items exist. After this,
            // OnItemsChanged keeps it in step with the item count.
            if (HasChildren && ExpansionIndicator != null)
            {
                ExpansionIndicator.IndicatorVisibility = System.Windows.Visibility.Visible;
            }

            this.EnsureContentContainer();

            // States are applied without transitions because the template is new. An expanded node
            // with no children shows as Collapsed.
            if (IsExpanded && HasChildren)
                VisualStateManager.GoToState(this, "Expanded", false);
            else
                VisualStateManager.GoToState(this, "Collapsed", false);

            // A node with no children is forced to collapse. This goes through IsExpandedChanged,
            // so the tree is asked and notified as for any other change.
            if (!HasChildren)
            {
                IsExpanded = false;
            }

            // A node that was marked selected before its template existed is added to the tree's
            // selection here, unless the tree already holds its DataResolved key.
            if (IsSelected)
            {
                if (_tree != null && !_tree.IsItemSelected(this.DataResolved))
                {
                    _tree.SelectItem(this.DataResolved, false);
                }

                VisualStateManager.GoToState(this, "Selected", false);
            }

            // ActiveItem is compared with DataResolved, the same key the tree uses for selection
            // and activation.
            if (this.XamTree != null && this.XamTree.ActiveItem == this.DataResolved)
            {
                VisualStateManager.GoToState(this, "Active", false);
            }

            // Runs last and settles the CommonStates group in priority order, so a disabled node
            // shows Disabled even if it was just put in Selected.
            this.EnsureCommonVisualState();
        }

        /// <summary>
        /// Creates or identifies the element used to display the specified item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // When DefaultItemsContainer is set, its content is loaded and used if its root is a
            // XamTreeItem. For example, a template whose root is a Border gives null from the
            // cast, so a new XamTreeItem(true) is returned instead.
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
        /// Determines if the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>true if the item is (or is eligible to be) its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are XamTreeItem instances are shown directly, with no wrapping
            // container.
            return item is XamTreeItem;
        }

        /// <summary>
        /// Lets the tree run the same preparation the item generator uses, but without clearing
        /// IsTempItem.
        /// </summary>
        internal void CallPrepareContainerForItemOverride(DependencyObject element, object item)
        {
            HandlePrepareContainerForItemOverride(element, item);
        }

        private void HandlePrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // For a XamTreeItem container, the tree's RegisterXamTreeNode may return a different
            // container. The returned one is prepared with this node's data as its parent, and
            // with this node's templates, item style and display member path, so settings pass
            // down one level at a time. With no tree yet, the container is left unprepared.
            XamTreeItem itemContainer = element as XamTreeItem;
            if (itemContainer != null)
            {
                if (_tree != null)
                {
                    itemContainer = _tree.RegisterXamTreeNode(itemContainer, item, this.DefaultItemsContainer);
                    itemContainer.PrepareContent(_tree, _data, item, this.ItemTemplate, this.HierarchicalItemTemplate, _itemsStyle, this.DisplayMemberPath);
                    return;
                }
            }
            else
            {
                base.PrepareContainerForItemOverride(element, item);
            }
        }

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">Element that's used to display the specified item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Containers that pass through the item generator stop being temporary. That lets
            // PrepareContent run Auto check propagation for them.
            XamTreeItem generatedItem = element as XamTreeItem;
            if (generatedItem != null)
            {
                generatedItem.IsTempItem = false;
            }

            HandlePrepareContainerForItemOverride(element, item);
        }

        /// <summary>
        /// Resonds to a change in the items collection.
        /// </summary>
        /// <param name="e">Event arguments for this event.</param>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // After any change to Items, a node left with zero children is collapsed, and the
            // indicator's visibility follows HasChildren.
            base.OnItemsChanged(e);

            if (!HasChildren)
            {
                IsExpanded = false;
            }

            if (ExpansionIndicator != null)
            {
                if (HasChildren)
                    ExpansionIndicator.IndicatorVisibility = System.Windows.Visibility.Visible;
                else 
                    ExpansionIndicator.IndicatorVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Called before the KeyDown event occurs.
        /// </summary>
        /// <param name="e">The event data for the event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keyboard handling lives in the tree; the node only forwards the event after the base
            // handling.
            _tree.InternalOnKeyDown(e);
        }

        /// <summary>
        /// Provides information about the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> routed event as it passes through a control.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // A press on a child also reaches its ancestors. The child sets its parent's
            // IgnoreMouseDown flag below, so the parent neither toggles nor records a timestamp
            // for that same press.
            if (!IgnoreMouseDown)
            {
                DateTime now = DateTime.Now;
                // Example: a second press 3,000,000 ticks after the recorded one is within the
                // limit and toggles IsExpanded. A press 5,000,000 ticks later does not toggle.
                long timeSinceLastDepressed = now.Ticks - this._doubleClickTimeStamp;

                if (timeSinceLastDepressed <= 4000000L) // 400 milliseconds, expressed in ticks
                {
                    IsExpanded = !IsExpanded;
                }
            }

            if (this.XamTree != null)
            {
                // Focus moves to the tree so that its key handling receives the following
                // keystrokes.
                this.XamTree.Focus();
                XamTreeItem parent = this.XamTree.ResolveItem(this.ParentItem);
                if (parent != null)
                    parent.IgnoreMouseDown = true;
            }

            if (!IgnoreMouseDown)
            {
                // The timestamp is updated even after a toggle. So presses at 0, 300 and 600 ms
                // toggle twice, once at 300 and again at 600. The flag is then cleared so the next
                // press on this node counts again.
                _doubleClickTimeStamp = DateTime.Now.Ticks;
            }
            IgnoreMouseDown = false;
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Provides information about the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp"/> routed event as it passes through an element.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Acts only if the press began on this node's hit area and no mouse move has cleared
            // the flag since. A node with TargetUri then sends the browser window to it, in
            // TargetFrame or in "_blank" when TargetFrame is null or empty.
            if (_isMouseDown)
            {
                _isMouseDown = false;
                if (this.TargetUri != null)
                {
                    HtmlPage.Window.Navigate(this.TargetUri, !string.IsNullOrEmpty(this.TargetFrame) ? this.TargetFrame: "_blank");
                }

                // Releases the capture that ContentContainer_MouseLeftButtonDown takes for
                // draggable nodes.
                ReleaseMouseCapture();
            }

            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Provides information about the <see cref="E:System.Windows.UIElement.MouseMove"/> routed event as it passes through an element.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The first move past the drag distance after a press decides what happens (WPF raises
            // a move on capture too). A draggable node gives up capture
            // and hands itself to the tree's StartDrag, and the hover item is cleared. Either way
            // the flag is cleared, so a later button up will not navigate, even for a node that
            // cannot be dragged.
            if (_isMouseDown && this.XamTree.IsPastDragDistance(e))
            {
                if (this.IsDraggableResolved)
                {
                    // If the drag succeeds, mouse capture is returned to the original element.
                    // We need to release capture so that OnMouseLeftButtonUp doesn't get called.
                    ReleaseMouseCapture();

                    this.XamTree.StartDrag(this);
                    this.XamTree.MouseOverItem = null;
                }

                _isMouseDown = false;
            }
            
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Returns class-specific AutomationPeers to enable automation support.
        /// </summary>
        /// <returns></returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new XamTreeItemAutomationPeer(this);
        }

        /// <summary>
        /// Arranges the content of the <see cref="T:System.Windows.Controls.Control"/>.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Level is refreshed on every arrange pass, so the stored LevelProperty value follows
            // the current parent chain.
            this.EnsureLevel();

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Provides a way to alter the default measuring of this control.
        /// </summary>
        /// <param name="availableSize">Desired constraints</param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Deferred Header assignment for FrameworkElement data. The flag is cleared first so
            // this runs at most once. On an exception the same assignment is tried once more
            // outside the try, and a second failure leaves the measure pass.
            if (_delayLoadingHeader)
            {
                try
                {
                    _delayLoadingHeader = false;
                    this.Header = this.Data;
                }
                catch (Exception)
                {
                    // If there was a problem loading the header at this time (for example for default user control data types, make sure
                    // we still try to load the header.
                    this.Header = this.Data;
                }
            }
            return base.MeasureOverride(availableSize);
        }

		#endregion //Base Class Overrides

		#region Public Properties


        #region IsExpanded

        /// <summary>
        /// Identifies the IsExpanded dependency property. This will return <see cref="IsExpandedProperty"/>.
        /// </summary>
        /// <value><see cref="IsExpandedProperty"/></value>
        /// <seealso cref="IsExpanded"/>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(XamTreeItem), new PropertyMetadata(false, IsExpandedChanged));

        /// <summary>
        /// Gets or sets whether the node is expanded.
        /// </summary>
        /// <seealso cref="IsExpandedProperty"/>
        public bool IsExpanded
        {
            get
            {
                return (bool)this.GetValue(IsExpandedProperty);
            }
            set
            {
                this.SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Without a tree, the value changes with no visual state change, no tree notification and
        /// no PropertyChanged.
        /// </summary>
        private static void IsExpandedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = (XamTreeItem)obj;
            if (!item._cancelingPropertyChanged)
            {
                bool isExpanded = (bool)e.NewValue;
                
                if (item._tree != null)
                {
                    // The tree is asked first; a true result from OnItemExpansionChanging cancels
                    // the change. If it is not cancelled, the state transition plays, the tree is
                    // told, and PropertyChanged is raised.
                    if (!item._tree.OnItemExpansionChanging(item, isExpanded))
                    {
                        if (isExpanded)
                            VisualStateManager.GoToState(item, "Expanded", true);
                        else
                            VisualStateManager.GoToState(item, "Collapsed", true);

                        item._tree.OnItemExpansionChanged(item, isExpanded);
                        item.OnPropertyChanged("IsExpanded");
                    }
                    else
                    {
                        // Cancel path: set the flag, then restore the old value. The restore
                        // re-enters this callback, which takes the else branch and only clears the
                        // flag. Example: expanding to true is vetoed, so the property returns to
                        // false with no visual state change.
                        item._cancelingPropertyChanged = true;
                        item.SetValue(IsExpandedProperty, !isExpanded);
                    }
                }
            }
            else
            {
                item._cancelingPropertyChanged = false;
            }
        }

        #endregion //IsExpanded

        #region HasChildren

        /// <summary>
        /// Gets whether this node contains any child items.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                // Counts Items, which also reflects the items that come from a bound ItemsSource.
                return this.Items.Count > 0;
            }
        }

        #endregion //HasChildren

        #region Header

        /// <summary>
        /// Identifies the Header dependency property. This will return <see cref="HeaderProperty"/>.
        /// </summary>
        /// <value><see cref="HeaderProperty"/></value>
        /// <seealso cref="Header"/>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(XamTreeItem), new PropertyMetadata(HeaderChanged));

        /// <summary>
        /// Gets or sets the content displayed as the header of the node.
        /// </summary>
        /// <seealso cref="HeaderProperty"/>
        public object Header
        {
            get
            {
                return this.GetValue(HeaderProperty);
            }
            set
            {
                this.SetValue(HeaderProperty, value);
            }
        }

        private static void HeaderChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion //Header

        #region XamTree

        /// <summary>
        /// Gets the <see cref="XamTree"/> that owns this node.
        /// </summary>
        public XamTree XamTree
        {
            get
            {
                return _tree;
            }
        }

        #endregion //XamTree

        #region ParentItem

        /// <summary>
        /// Gets the parent item of this node.
        /// </summary>
        public object ParentItem
        {
            get
            {
                return _parentItem;
            }
        }

        #endregion //ParentItem

        #region IsSelected

        /// <summary>
        /// Identifies the IsSelected dependency property. This will return <see cref="IsSelectedProperty"/>.
        /// </summary>
        /// <value><see cref="IsSelectedProperty"/></value>
        /// <seealso cref="IsSelected"/>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(XamTreeItem), new PropertyMetadata(IsSelectedChanged));

        /// <summary>
        /// Gets or sets whether the node is selected.
        /// </summary>
        /// <seealso cref="IsSelectedProperty"/>
        public bool IsSelected
        {
            get
            {
                return (bool)this.GetValue(IsSelectedProperty);
            }
            set
            {
                this.SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Keeps the tree's selection in step with the property: true adds the DataResolved key if
        /// the tree lacks it, and false removes it if present. PropertyChanged is raised only when
        /// a tree is attached.
        /// </summary>
        private static void IsSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = obj as XamTreeItem;
            if (item._tree != null)
            {
                bool isSelectedInTree = item._tree.IsItemSelected(item.DataResolved);

                if ((bool)e.NewValue == true && !isSelectedInTree)
                {
                    item._tree.SelectItem(item.DataResolved, false);
                }
                else if ((bool)e.NewValue == false)
                {
                    if (isSelectedInTree)
                    {
                        item._tree.UnselectItem(item.DataResolved);
                    }
                }

                item.OnPropertyChanged("IsSelected");
            }
        }

        #endregion //IsSelected
        
        #region HierarchicalItemTemplate
        
        /// <summary>
        /// Identifies the HierarchicalItemTemplate dependency property. This will return <see cref="HierarchicalItemTemplateProperty"/>.
        /// </summary>
        /// <value><see cref="HierarchicalItemTemplateProperty"/></value>
        /// <seealso cref="HierarchicalItemTemplate"/>
        public static readonly DependencyProperty HierarchicalItemTemplateProperty = DependencyProperty.Register(
            "HierarchicalItemTemplate", typeof(HierarchicalDataTemplate), typeof(XamTreeItem), null);

        /// <summary>
        /// Gets or sets the hierarchical item template to be used when binding the child nodes.
        /// </summary>
        public HierarchicalDataTemplate HierarchicalItemTemplate
        {
            get
            {
                return (HierarchicalDataTemplate)this.GetValue(HierarchicalItemTemplateProperty);
            }
            set
            {
                this.SetValue(HierarchicalItemTemplateProperty, value);
            }
        }

        #endregion //HierarchicalItemTemplate

        #region Level

        /// <summary>
        /// Identifies the Level dependency property. This will return <see cref="LevelProperty"/>.
        /// </summary>
        /// <value><see cref="LevelProperty"/></value>
        /// <seealso cref="Level"/>
        public static readonly DependencyProperty LevelProperty = DependencyProperty.Register(
            "Level", typeof(int), typeof(XamTreeItem), null);

        /// <summary>
        /// Gets a read-only value that represents the nesting level of this node.
        /// </summary>
        public int Level
        {
            // The getter recomputes before reading, so it does not depend on an arrange pass
            // having happened.
            get
            {
                this.EnsureLevel();

                return (int)this.GetValue(LevelProperty);
            }
        }

        /// <summary>
        /// Counts ancestors by resolving each parent data item to its container and then following
        /// that container's _parentItem. For root A, child B and grandchild C, C gives 1 at B, 2 at
        /// A, then stops at null, so Level is 2. An unresolvable parent is counted before the walk
        /// stops. Without a tree the level is 0.
        /// </summary>
        private void EnsureLevel()
        {
            int newLevel = 0;

            if (this._tree != null)
            {
                object parent = this._parentItem;
                while (parent != null)
                {
                    newLevel++;

                    XamTreeItem xamTreeHolder = this._tree.ResolveItem(parent);

                    if (xamTreeHolder == null)
                        break;

                    parent = xamTreeHolder._parentItem;
                }
            }

            this.SetValue(LevelProperty, newLevel);
        }

        #endregion //Level

        #region Index

        /// <summary>
        /// Gets the current zero-based physical index of the node within it's containing collection
        /// </summary>
        public int Index
        {
            get
            {
                // Looks up the data item in the parent container's Items, or for a root in the
                // tree's Items. It stays -1 when there is no tree or the parent cannot be
                // resolved, and IndexOf gives -1 when the item is not found.
                int index = -1;

                if (this._tree != null)
                {
                    if (this._parentItem != null)
                    {
                        XamTreeItem parentNode = this._tree.ResolveItem(this._parentItem);

                        if (parentNode != null)
                            index = parentNode.Items.IndexOf(_data);
                    }
                    else
                    {
                        index = _tree.Items.IndexOf(_data);
                    }
                }

                return index;
            }
        }

        #endregion //Index

        #region CollapsedIcon

        /// <summary>
        /// Identifies the CollapsedIcon dependency property. This will return <see cref="CollapsedIconProperty"/>.
        /// </summary>
        /// <value><see cref="CollapsedIconProperty"/></value>
        /// <seealso cref="CollapsedIcon"/>
        public static readonly DependencyProperty CollapsedIconProperty = DependencyProperty.Register(
            "CollapsedIcon", typeof(object), typeof(XamTreeItem), new PropertyMetadata(CollapsedIconContentChanged));

        /// <summary>
        /// Gets or sets the collapsedIcon for the <see cref="XamTreeItem"/>.
        /// </summary>
        public object CollapsedIcon
        {
            get
            {
                return this.GetValue(CollapsedIconProperty);
            }
            set
            {
                this.SetValue(CollapsedIconProperty, value);
            }
        }
        /// <summary>
        /// Pushes new icon content into the template part if one exists. Before the template is
        /// applied, EnsureCollapsedIconIndicator copies the value over instead.
        /// </summary>
        private static void CollapsedIconContentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = (XamTreeItem)obj;

            if(item._collapsedIcon != null)
                item._collapsedIcon.Content = e.NewValue;
        }

        #endregion // CollapsedIcon

        #region ExpandedIcon

        /// <summary>
        /// Identifies the ExpandedIcon dependency property.
        /// </summary>
        /// <value><see cref="ExpandedIconProperty"/></value>
        /// <seealso cref="ExpandedIcon"/>
        public static readonly DependencyProperty ExpandedIconProperty = DependencyProperty.Register(
            "ExpandedIcon", typeof(object), typeof(XamTreeItem), new PropertyMetadata(ExpandedIconContentChanged));

        /// <summary>
        /// Gets or sets the expandedIcon for the particular <see cref="XamTreeItem"/>.
        /// </summary>
        public object ExpandedIcon
        {
            get
            {
                return this.GetValue(ExpandedIconProperty);
            }
            set
            {
                this.SetValue(ExpandedIconProperty, value);
            }
        }
        /// <summary>
        /// Same as the collapsed icon: updates an existing part; otherwise
        /// EnsureExpandedIconIndicator applies the value later.
        /// </summary>
        private static void ExpandedIconContentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = (XamTreeItem)obj;

            if (item._expandedIcon != null)
                item._expandedIcon.Content = e.NewValue;
        }

        #endregion // ExpandedIcon

        #region CheckBoxVisibility

        /// <summary>
        /// Identifies the CheckBoxVisibility dependency property.
        /// </summary>
        /// <value><see cref="CheckBoxVisibilityProperty"/></value>
        /// <seealso cref="CheckBoxVisibility"/>
        public static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register(
            "CheckBoxVisibility", typeof(ExtendedVisibility?), typeof(XamTreeItem), new PropertyMetadata(CheckBoxVisibilityChanged));

        /// <summary>
        /// Gets or sets the CheckBoxVisibility for the particular <see cref="XamTreeItem"/>.
        /// </summary>
        [TypeConverter(typeof(NullableEnumTypeConverter<Infragistics.ExtendedVisibility>))]
        public Infragistics.ExtendedVisibility? CheckBoxVisibility
        {
            get
            {
                return (Infragistics.ExtendedVisibility?)this.GetValue(CheckBoxVisibilityProperty);
            }
            set
            {
                this.SetValue(CheckBoxVisibilityProperty, value);
            }
        }
        /// <summary>
        /// Any change, including clearing it to null so the tree's setting applies, re-applies
        /// visibility to the existing checkbox.
        /// </summary>
        private static void CheckBoxVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = (XamTreeItem)obj;
            
            item.UpdateCheckBoxVisiblity();
        }

        /// <summary>
        /// Gets the resolved value for whether the tree item's check box should be visible, or not.
        /// It will look at <see cref="XamTreeItem.CheckBoxVisibility"/>, and if it's <c>null</c>, will look
        /// at <see cref="XamTree.CheckBoxVisibility"/> to get the resolved value.
        /// </summary>
        public Infragistics.ExtendedVisibility CheckBoxVisibilityResolved
        {
            get
            {
                // A local value wins. Null falls back to the tree's setting, or to Collapsed when
                // no tree is attached.
                if (CheckBoxVisibility == null)
                {
                    if (_tree != null)
                        return _tree.CheckBoxVisibility;
                    else
                        return ExtendedVisibility.Collapsed;
                }

                return this.CheckBoxVisibility.Value;

            }
        }

        #endregion // CheckBoxVisibility

        #region IsChecked

        /// <summary>
        /// Identifies the IsChecked dependency property.
        /// </summary>
        /// <value><see cref="IsCheckedProperty"/></value>
        /// <seealso cref="IsChecked"/>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool?), typeof(XamTreeItem), new PropertyMetadata(false, IsCheckedChanged));

        /// <summary>
        /// Gets or sets whether the checkbox should be checked.
        /// </summary>
        [TypeConverter(typeof(NullableBoolConverter))]
        public bool? IsChecked
        {
            get
            {
                return (bool?)this.GetValue(IsCheckedProperty);
            }
            set
            {
                this.SetValue(IsCheckedProperty, value);
            }
        }
        /// <summary>
        /// Every check change goes through SetIsChecked, whether it comes from code, from the
        /// checkbox's two-way binding or from SetIsCheckedSilently.
        /// </summary>
        private static void IsCheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = (XamTreeItem)obj;
            bool? value = (bool?)e.NewValue;

            item.SetIsChecked(value);
        }

        private void SetIsChecked(bool? value)
        {
            // With a tree, a value that differs from _isChecked, or a change recorded before the
            // tree was attached, is stored and offered to the tree. If OnItemCheckChanging vetoes
            // it, the old value is restored silently and the method returns. Otherwise relatives
            // are updated, the tree is told, and the pending flag is cleared.
            if (_tree != null)
            {
                if (value != _isChecked || _didntHaveParentWhenCheckedWasSet)
                {
                    bool? wasChecked = _isChecked;
                    _isChecked = value;

                    if (_tree.OnItemCheckChanging(this.DataResolved, value))
                    {
                        // The restore writes the field, then the property. That write re-enters
                        // SetIsChecked with a value equal to _isChecked, so it reaches the tree
                        // again only while the pending flag is still set.
                        SetIsCheckedSilently(wasChecked);
                        return;
                    }

                    this.UpdateAllRelativesCheckState();

                    _tree.OnItemCheckChanged(this.DataResolved, value);

                    _didntHaveParentWhenCheckedWasSet = false;
                }
            }
            else
            {
                // Without a tree, only the pending flag is recorded, so the tree is notified once
                // a later call runs with the tree attached.
                if (_isChecked != value)
                {
                    _didntHaveParentWhenCheckedWasSet = true;
                }
            }

            // PropertyChanged is raised only if the field still differs from the requested value
            // at this point, and the field is brought into line first.
            if (_isChecked != value)
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// The field is set before the property so that the property callback finds the value
        /// already applied. This write therefore does not start the tree's changing and changed
        /// notifications again.
        /// </summary>
        private void SetIsCheckedSilently(bool? value)
        {
            _isChecked = value;
            this.IsChecked = value;
        }
        
        /// <summary>
        /// Depth-first pass that re-applies each node's current IsChecked through SetIsChecked.
        /// This is what flushes check changes recorded before the tree was attached, for this node
        /// and every descendant in XamTreeItems.
        /// </summary>
        private void WalkThroughChildrenAndEnsureCheckState()
        {
            this.SetIsChecked(this.IsChecked);

            foreach (XamTreeItem child in this.XamTreeItems)
            {
                child.WalkThroughChildrenAndEnsureCheckState();
            }
        }

        private void UpdateAllRelativesCheckState()
        {
            // Only in Auto mode. An indeterminate own state is first turned into false. That state
            // is then copied down to every descendant. Each ancestor recomputes from its children,
            // nearest first, so a grandparent sees its child's updated value.
            if (_tree.CheckBoxMode == CheckBoxMode.Auto)
            {
                if (this._isChecked == null)
                    this.SetIsCheckedSilently(false);
                
                foreach (XamTreeItem child in this.XamTreeItems)
                {
                    UpdateChildIsChecked(child, this._isChecked);
                }

                XamTreeItem parent = this._tree.ResolveItem(this.ParentItem);
                while (parent != null)
                {
                    parent.UpdateCheckStateFromChildren();
                    parent = this._tree.ResolveItem(parent.ParentItem);
                }
            }
        }

        /// <summary>
        /// Forces the given state onto an item and all its descendants. The null test lets empty
        /// entries in XamTreeItems pass without error.
        /// </summary>
        private static void UpdateChildIsChecked(XamTreeItem item, bool? isChecked)
        {
            if (item != null)
            {
                item.SetIsCheckedSilently(isChecked);

                foreach (XamTreeItem child in item.XamTreeItems)
                {
                    UpdateChildIsChecked(child, isChecked);
                }
            }
        }

        /// <summary>
        /// The result is the shared IsChecked of all non-null children, or null (indeterminate) as
        /// soon as one child differs. Example: children true, true, false give null, while true,
        /// true give true. With no children the node keeps its own value.
        /// </summary>
        private void UpdateCheckStateFromChildren()
        {
            bool isFirst = true;
            bool? checkState = this.IsChecked;

            foreach (XamTreeItem child in this.XamTreeItems)
            {
                if (child != null)
                {
                    if (isFirst)
                    {
                        checkState = child.IsChecked;
                        isFirst = false;
                    }

                    if (checkState != child.IsChecked)
                    {
                        checkState = null;
                        break;
                    }
                }
            }

            // Compared against the field rather than the property, and written silently, so the
            // ancestor gets no changing or changed notification of its own.
            if (_isChecked != checkState)
            {
                this.SetIsCheckedSilently(checkState);
            }
        }
        #endregion //IsChecked

        #region XamTreeItems

        /// <summary>
        /// Gets the collection of items belonging to this instance.
        /// </summary>
        public XamTreeItemsCollection XamTreeItems
        {
            get
            {
                // Created on first use, and its Tree is refreshed on every read because
                // PrepareContent can assign _tree after the collection was first created.
                if (_xamTreeItems == null)
                {
                    _xamTreeItems = new XamTreeItemsCollection(_tree, this);
                }

                _xamTreeItems.Tree = _tree;
                return _xamTreeItems;
            }
        }

        #endregion //XamTreeItems 

        #region Data

        /// <summary>
        /// Gets the underlying data item owned by this node.
        /// </summary>
        public object Data
        {
            get
            {
                return this._data;
            }
        }
        #endregion //Data

        #region IsDraggable

        /// <summary>
        /// Identifies the IsDraggable dependency property. This will return <see cref="IsDraggableProperty"/>.
        /// </summary>
        /// <value><see cref="IsDraggableProperty"/></value>
        /// <seealso cref="IsDraggable"/>
        public static readonly DependencyProperty IsDraggableProperty = DependencyProperty.Register(
            "IsDraggable", typeof(bool?), typeof(XamTreeItem), null);

        /// <summary>
        /// Determines whether individual items within the TreeControl may be dragged and dropped within the control.
        /// </summary>
        /// <seealso cref="IsDraggableProperty"/>
        [TypeConverter(typeof(NullableBoolConverter))]
        public bool? IsDraggable
        {
            get
            {
                return (bool?)this.GetValue(IsDraggableProperty);
            }
            set
            {
                this.SetValue(IsDraggableProperty, value);
            }
        }

        /// <summary>
        /// Resolves the <see cref="IsDraggable"/> value based on whether or not there is a parent tree and whether or not
        /// it was set.
        /// </summary>
        public bool IsDraggableResolved
        {
            get
            {
                // A local true or false wins. Null defers to the tree's IsDraggable and gives
                // false when there is no tree.
                return this.IsDraggable == null ? this.XamTree != null && this.XamTree.IsDraggable : this.IsDraggable.Value;
            }
        }

        #endregion // IsDraggable

        #region TargetUri

        /// <summary>
        /// Identifies the TargetUri dependency property. This will return <see cref="TargetUriProperty"/>.
        /// </summary>
        /// <value><see cref="TargetUriProperty"/></value>
        /// <seealso cref="TargetUri"/>
        public static readonly DependencyProperty TargetUriProperty = DependencyProperty.Register(
            "TargetUri", typeof(Uri), typeof(XamTreeItem), null);

        /// <summary>
        /// Gets or sets the URI to navigate to when the node is clicked.
        /// </summary>
        /// <seealso cref="TargetUriProperty"/>
        public Uri TargetUri
        {
            get
            {
                return (Uri)this.GetValue(TargetUriProperty);
            }
            set
            {
                this.SetValue(TargetUriProperty, value);
            }
        }

        #endregion // TargetUri

        #region TargetFrame

        /// <summary>
        /// Identifies the TargetFrame dependency property. This will return <see cref="TargetFrameProperty"/>.
        /// </summary>
        /// <value><see cref="TargetFrameProperty"/></value>
        /// <seealso cref="TargetFrame"/>
        public static readonly DependencyProperty TargetFrameProperty = DependencyProperty.Register(
            "TargetFrame", typeof(string), typeof(XamTreeItem), null);

        /// <summary>
        /// Gets or sets the TargetFrame that the browser should open the URL supplied by <see cref="TargetUri"/> in.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property is the equivalent of the Target element of an html &lt;a&gt; element.
        /// </para>
        /// </remarks>
        /// <seealso cref="TargetFrameProperty"/>
        public string TargetFrame
        {
            get
            {
                return (string)this.GetValue(TargetFrameProperty);
            }
            set
            {
                this.SetValue(TargetFrameProperty, value);
            }
        }

        #endregion //TargetFrame

        #region DefaultItemsContainer

        /// <summary>
        /// Identifies the <see cref="DefaultItemsContainer"/> dependency property which defines what each item is contained within by
        /// default unless a flavor XamTreeItem is defined for an item.
        /// </summary>
        /// <value><see cref="DefaultItemsContainerProperty"/></value>
        public static readonly DependencyProperty DefaultItemsContainerProperty = DependencyProperty.Register(
            "DefaultItemsContainer", typeof(DataTemplate), typeof(XamTreeItem), null);

        /// <summary>
        /// Gets / Sets the default container that each XamTreeItem contained within the control will be
        /// contained in.
        /// </summary>
        /// <seealso cref="DefaultItemsContainerProperty"/>
        public DataTemplate DefaultItemsContainer
        {
            get
            {
                return (DataTemplate)this.GetValue(DefaultItemsContainerProperty);
            }
            set
            {
                this.SetValue(DefaultItemsContainerProperty, value);
            }
        }
        #endregion //DefaultItemsContainer

        #region CheckBoxStyle

        /// <summary>
        /// Identifies the <see cref="CheckBoxStyle"/> dependency property
        /// </summary>
        /// <value><see cref="CheckBoxStyleProperty"/></value>
 
        public static readonly DependencyProperty CheckBoxStyleProperty = DependencyProperty.Register(
            "CheckBoxStyle", typeof(Style), typeof(XamTreeItem), new PropertyMetadata(CheckBoxStyleChanged));

        /// <summary>
        /// Gets or sets the CheckBoxStyle for the particular <see cref="XamTreeItem"/>.
        /// </summary>
        public Style CheckBoxStyle
        {
            get
            {
                return (Style)this.GetValue(CheckBoxStyleProperty);
            }
            set
            {
                this.SetValue(CheckBoxStyleProperty, value);
            }
        }
        /// <summary>
        /// Applies the resolved style (local value, else the tree's) to an existing checkbox, then
        /// calls InvalidateItem.
        /// </summary>
        private static void CheckBoxStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamTreeItem item = (XamTreeItem)obj;

            if (item._checkBox != null)
                item._checkBox.Style = item.CheckBoxStyleResolved;

            item.InvalidateItem();
        }

        /// <summary>
        /// Gets the resolved <see cref="Style"/> that should be used for the item's <see cref="CheckBox"/>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The <see cref="XamTreeItem"/> will check the value of the <see cref="CheckBoxStyle"/> property, and
        /// if it's <c>null</c>, it will check the value of its parent's, <see cref="XamTree.CheckBoxStyle"/>.
        /// </p>
        /// </remarks>
        public Style CheckBoxStyleResolved
        {
            get
            {
                if (this.CheckBoxStyle != null)
                    return this.CheckBoxStyle;
                else if (_tree != null)
                    return _tree.CheckBoxStyle;

                return null;
            }
        }
        #endregion //CheckBoxStyle

        #endregion // Public Properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets the <see cref="ExpansionIndicator"/> for this node.
        /// </summary>
        protected internal ExpansionIndicator ExpansionIndicator
        {
            get { return _expansionIndicator; }
            set { _expansionIndicator = value; }
        }

        /// <summary>
        /// Gets the current resolved <see cref="DataTemplate"/> using for the <see cref="ItemTemplate"/> or the <see cref="HierarchicalItemTemplate"/>.
        /// </summary>
        internal DataTemplate ActualItemTemplate { get; set; }

        /// <summary>
        /// Header template part, looked up in OnApplyTemplate; null if the template lacks it.
        /// </summary>
        internal FrameworkElement HeaderElement { get; set; }

        /// <summary>
        /// Asks for a scroll into view on the next Loaded event; XamTreeItem_Loaded clears it once
        /// it has been done.
        /// </summary>
        internal bool ScrollToViewWhenLoaded { get;	set; }

        /// <summary>
        /// True for containers made by GetContainerForItemOverride or the internal constructor, as
        /// opposed to declared items.
        /// </summary>
        internal bool IsGenerated { get; set; }

        /// <summary>
        /// Key used with the tree for selection, activation and check events. Primitive or string
        /// data use the container itself, because equal values could not tell nodes apart; other
        /// data use the data item. Example: two nodes whose data are both "A" each use themselves
        /// as the key.
        /// </summary>
        internal object DataResolved
        {
            get { return Data.GetType().IsPrimitive || Data is string ? this : Data; }
        }

        internal CheckBox CheckBox
        {
            get { return _checkBox; }
        }

        /// <summary>
        /// Cleared when the item generator prepares the container. While it is true, PrepareContent
        /// skips Auto check propagation.
        /// </summary>
        internal bool IsTempItem { get; set; }
        /// <summary>
        /// Set on a parent by its child's OnMouseLeftButtonDown so the parent ignores the same
        /// bubbled press. It is cleared at the end of the parent's OnMouseLeftButtonDown.
        /// </summary>
        internal bool IgnoreMouseDown { get; set; }
        #endregion //Internal Properties

        #region Public Methods

        #region ScrollItemIntoView

        /// <summary>
        /// Scrolls this Node into View.
        /// </summary>
        public void ScrollItemIntoView()
        {
            // Does nothing until a tree is attached; see ScrollToViewWhenLoaded for requests made
            // before loading.
            if (_tree != null)
            {
                _tree.ScrollItemIntoView(this);
            }
        }

        #endregion // ScrollItemIntoView

        #region PrepareContent

        /// <summary>
        /// Used by the parent control to setup the state of an item.
        /// </summary>
        /// <param name="tree">Parent control that created this instance.</param>
        /// <param name="parent">Parent item that contains the item we are preparing.</param>
        /// <param name="data">data that is being prepared.</param>
        /// <param name="itemTemplate">
        /// Normal DataTemplate used to create the Header and content templates for the XamTreeItem.
        /// </param>
        /// <param name="hierarchicalItemTemplate">
        /// HierarchicalDataTemplate used to create the Header and content templates for the XamTreeItem.
        /// </param>
        /// <param name="itemsStyle">
        /// Optional style to apply to all items within the tree.
        /// </param>
        /// <param name="displayMemberPath">Used for binding.</param>
        protected internal virtual void PrepareContent(XamTree tree, object parent, object data, DataTemplate itemTemplate, HierarchicalDataTemplate hierarchicalItemTemplate, Style itemsStyle, string displayMemberPath)
        {
            // Tree, data and parent are stored first because everything below reads these fields,
            // including EnsureLevel, the style lookups and check propagation.
            this._tree = tree;
            this._data = data;
            this._parentItem = parent;
            this.EnsureLevel();

            // With no templates, a display member path turns into a one-way binding of Header to
            // that member of the data item.
            if (itemTemplate == null && hierarchicalItemTemplate == null && displayMemberPath != null)
            {
                Binding b = new Binding(displayMemberPath);
                b.Source = data;
                b.Mode = BindingMode.OneWay;
                this.SetBinding(HeaderProperty, b);
            }

            // Header order: FrameworkElement data is deferred to MeasureOverride and skips
            // template handling. Other data that is not this node becomes the Header directly when
            // no display member path is given. Templates then replace Header with the content they
            // load.
            bool setheaderValue = true;

            if (data != this)
            {
                FrameworkElement fe = data as FrameworkElement;
                if (fe != null)
                {
                    setheaderValue = false;
                    _delayLoadingHeader = true;
                }
                else if (string.IsNullOrEmpty(displayMemberPath))
                {
                    Header = data;
                }
            }

            if (setheaderValue)
            {
                if (itemTemplate != null || hierarchicalItemTemplate != null)
                {
                    // Loaded template content draws its bindings from DataContext, so the data
                    // item becomes the node's DataContext. A node that is its own data keeps its
                    // existing context.
                    if (this != data)
                        this.DataContext = data;

                    // A hierarchical template supplies several things. It gives the child
                    // ItemsSource binding, a DefaultItemsContainer (only when none is set locally)
                    // and the header template. It also gives the templates and container style the
                    // children receive one level down through
                    // HandlePrepareContainerForItemOverride.
                    if (hierarchicalItemTemplate != null)
                    {
                        if (hierarchicalItemTemplate.ItemsSource != null)
                            this.SetBinding(ItemsControl.ItemsSourceProperty, hierarchicalItemTemplate.ItemsSource);

                        if (DefaultItemsContainer == null && hierarchicalItemTemplate.DefaultItemsContainer != null)
                            this.DefaultItemsContainer = hierarchicalItemTemplate.DefaultItemsContainer;

                        if (hierarchicalItemTemplate.Template != null)
                        {
                            this.ActualItemTemplate = hierarchicalItemTemplate.Template;
                            this.Header = hierarchicalItemTemplate.Template.LoadContent();
                        }

                        HierarchicalItemTemplate = hierarchicalItemTemplate.HierarchicalItemTemplate;
                        ItemTemplate = hierarchicalItemTemplate.ItemTemplate;
                        _itemsStyle = hierarchicalItemTemplate.ItemContainerStyle;

                        // The ItemsSource binding just set may already have produced children, so
                        // the indicator is shown at once.
                        if (HasChildren && ExpansionIndicator != null)
                        {
                            ExpansionIndicator.IndicatorVisibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else if (itemTemplate != null)
                    {
                        this.ActualItemTemplate = itemTemplate;
                        this.Header = itemTemplate.LoadContent();
                    }
                }
            }

            // In Auto mode, a non-temporary node first re-applies its own states and those of its
            // descendants. If it is not indeterminate, it then pushes its state to relatives.
            if (_tree != null && !IsTempItem && _tree.CheckBoxMode == CheckBoxMode.Auto)
            {
                WalkThroughChildrenAndEnsureCheckState();
                if (this.IsChecked != null)
                    UpdateAllRelativesCheckState();
            }

            // A style is filled in only when none is set. The template's item container style wins
            // over the tree's ItemContainerStyle.
            if (this.Style == null)
            {
                if (itemsStyle != null)
                    Style = itemsStyle;
                else if(_tree != null && _tree.ItemContainerStyle != null)
                {
                    Style = _tree.ItemContainerStyle;
                }
            }

            // If the template was applied before the tree was known, the resolved checkbox style
            // may now be the tree's, so it is re-applied here.
            if (_checkBox != null)
            {
                Style checkBoxStyle = this.CheckBoxStyleResolved;
                if (checkBoxStyle != null)
                    _checkBox.Style = checkBoxStyle;
            }
        }

        #endregion //PrepareContent

        #region EnsureCommonVisualState


        /// <summary>
        /// Used to set the visual state between disabled, normal, selected, and mouse over states.
        /// </summary>
        protected internal virtual void EnsureCommonVisualState()
        {
            // Priority order is Disabled, then Selected, then MouseOver (when this node is the
            // tree's MouseOverItem), else Normal. Each call applies exactly one CommonStates
            // state, with transitions.
            if (!IsEnabled)
            {
                VisualStateManager.GoToState(this, "Disabled", true);
                return;
            }

            if (IsSelected)
            {
                VisualStateManager.GoToState(this, "Selected", true);
                return;
            }

            if (this.XamTree != null && this == this.XamTree.MouseOverItem)
            {
                VisualStateManager.GoToState(this, "MouseOver", true);
                return;
            }

            VisualStateManager.GoToState(this, "Normal", true);
        }
        #endregion //EnsureCommonVisualState

        #region NotifyPropertyChanged Members

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>	
        /// Raises the PropertyChanged Event
        /// </summary>	
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion //NotifyPropertyChanged Members

        #endregion // Public Methods

        #region IProvidePropertyPersistenceSettings Members

        #region PropertiesToIgnore

        /// <summary>
        /// Property paths in this collection are ignored when saving and loading persisted properties.
        /// </summary>
        protected virtual List<string> PropertiesToIgnore
        {
            get
            {
                // A new list is built on each read. XamTreeItems is always excluded, and Items and
                // ItemsSource are excluded only while ItemsSource is set.
                List<string> list = new List<string>();

                // The items are only ignored when they come from an items source.
                if (this.ItemsSource != null)
                    list.AddRange(new string[] { "ItemsSource", "Items" });

                list.Add("XamTreeItems");

                return list;
            }
        }

        List<string> IProvidePropertyPersistenceSettings.PropertiesToIgnore
        {
            get { return this.PropertiesToIgnore; }
        }

        #endregion //PropertiesToIgnore

        #region PriorityProperties

        /// <summary>
        /// Property paths in this collection are applied first.
        /// </summary>
        protected virtual List<string> PriorityProperties
        {
            // Null means no property paths get priority.
            get { return null; }
        }

        List<string> IProvidePropertyPersistenceSettings.PriorityProperties
        {
            get { return this.PriorityProperties; }
        }
        #endregion //PriorityProperties

        #region FinishedLoadingPersistence

        /// <summary>
        /// Method that is called when the persistence settings have been loaded into this instance.
        /// </summary>
        protected virtual void FinishedLoadingPersistence()
        {
        }

        /// <summary>
        /// The explicit interface members forward to protected virtual versions, so derived items
        /// can override them.
        /// </summary>
        void IProvidePropertyPersistenceSettings.FinishedLoadingPersistence()
        {
            this.FinishedLoadingPersistence();
        }
        #endregion //FinishedLoadingPersistence

        #endregion //IProvidePropertyPersistenceSettings Members

        #region Private Methods

        #region EnsureExpandedIconIndicator

        /// <summary>
        /// A locally set ExpandedIcon is shown as the content. Otherwise the tree's
        /// ExpandedIconTemplate renders the node's DataContext. Later, UpdateExpandedTemplate swaps
        /// the template only while no local icon is set.
        /// </summary>
        private void EnsureExpandedIconIndicator()
        {
            _expandedIcon = GetTemplateChild("ExpandedIcon") as ContentControl;
            if (_expandedIcon != null)
            {
                _expandedIcon.IsTabStop = false;

                if (this.ExpandedIcon != null)
                {
                    _expandedIcon.Content = this.ExpandedIcon;
                }
                else if (_tree != null && _tree.ExpandedIconTemplate != null)
                {
                    _expandedIcon.Content = this.DataContext;
                    _expandedIcon.ContentTemplate = _tree.ExpandedIconTemplate;
                }
            }

        }

        #endregion //EnsureExpandedIconIndicator

        #region EnsureCollapsedIconIndicator

        /// <summary>
        /// Same as EnsureExpandedIconIndicator, but for the collapsed icon and the tree's
        /// CollapsedIconTemplate.
        /// </summary>
        private void EnsureCollapsedIconIndicator()
        {
            _collapsedIcon = GetTemplateChild("CollapsedIcon") as ContentControl;
            if (_collapsedIcon != null)
            {
                _collapsedIcon.IsTabStop = false;

                if (this.CollapsedIcon != null)
                {
                    _collapsedIcon.Content = this.CollapsedIcon;
                }
                else if (_tree != null && _tree.CollapsedIconTemplate != null)
                {
                    _collapsedIcon.Content = this.DataContext;
                    _collapsedIcon.ContentTemplate = _tree.CollapsedIconTemplate;
                }
            }
        }

        #endregion //EnsureCollapsedIconIndicator

        #region EnsureCheckBox

        /// <summary>
        /// The checkbox is bound two-way to this node's IsChecked, so a click goes through
        /// IsCheckedChanged and SetIsChecked, where the tree can veto it. Three-state mode comes
        /// from the tree when one is attached; UpdateCheckBoxIsThreeState changes it later.
        /// </summary>
        private void EnsureCheckBox()
        {
            _checkBox = GetTemplateChild("CheckBox") as CheckBox;
            if (_checkBox != null)
            {
                Binding b = new Binding("IsChecked");
                b.Source = this;
                b.Mode = BindingMode.TwoWay;

                _checkBox.SetBinding(CheckBox.IsCheckedProperty, b);
                _checkBox.IsTabStop = false;

                if (_tree != null)
                {
                    _checkBox.IsThreeState = _tree.IsCheckBoxThreeState;
                }
                // The handler is attached to the checkbox part found by this template application.
                _checkBox.Click += CheckBox_Clicked;
                Style checkBoxStyle = this.CheckBoxStyleResolved;
                if (checkBoxStyle != null)
                    _checkBox.Style = checkBoxStyle;

                UpdateCheckBoxVisiblity();
            }
        }

        #endregion //EnsureCheckBox

        #region EnsureExpansionIndicator
        
        private void EnsureExpansionIndicator()
        {
            // Null when the template has no such part; every caller tests for that before setting
            // IndicatorVisibility.
            ExpansionIndicator = base.GetTemplateChild("ExpansionIndicator") as ExpansionIndicator;
        }

        #endregion //EnsureExpansionIndicator

        #region EnsureContentContainer
        private void EnsureContentContainer()
        {
            // The MouseHitArea part drives hover state, selection and the press that starts a drag
            // or navigation. Without it, hovering and clicking never select or activate the node.
            _contentContainer = base.GetTemplateChild("MouseHitArea") as FrameworkElement;
            if (_contentContainer != null)
            {
                _contentContainer.MouseEnter += ContentContainer_MouseEnter;
                _contentContainer.MouseLeave += ContentContainer_MouseLeave;
                _contentContainer.MouseLeftButtonDown += ContentContainer_MouseLeftButtonDown;
            }
        }
        #endregion //EnsureContentContainer

        #region InvalidateItem

        private void InvalidateItem()
        {
            this.ItemTemplate = this.ItemTemplate;
        }

        #endregion // InvalidateItem

        #region UpdateCheckBoxVisiblity

        internal void UpdateCheckBoxVisiblity()
        {
            // Maps the three-way setting. Collapsed removes the checkbox from layout. Hidden keeps
            // its space but makes it transparent and not clickable. Any other value shows it
            // normally.
            if (_checkBox != null)
            {
                Infragistics.ExtendedVisibility checkBoxVisiblity = this.CheckBoxVisibilityResolved;
                _checkBox.Visibility = checkBoxVisiblity == ExtendedVisibility.Collapsed ? Visibility.Collapsed : Visibility.Visible;
                _checkBox.Opacity = checkBoxVisiblity == ExtendedVisibility.Hidden ? 0 : 1;
                _checkBox.IsHitTestVisible = checkBoxVisiblity != ExtendedVisibility.Hidden;
            }
        }

        #endregion // UpdateCheckBoxVisiblity

        #region UpdateExpandedTemplate

        /// <summary>
        /// Applies a new tree template for the expanded icon. A locally set ExpandedIcon keeps
        /// precedence, so the template is swapped only when none is set.
        /// </summary>
        internal void UpdateExpandedTemplate(DataTemplate template)
        {
            if (_expandedIcon != null && this.ExpandedIcon == null)
            {
                _expandedIcon.ContentTemplate = template;
            }
        }

        #endregion // UpdateExpandedTemplate

        #region UpdateCollapsedTemplate

        /// <summary>
        /// Same rule as UpdateExpandedTemplate, for the collapsed icon.
        /// </summary>
        internal void UpdateCollapsedTemplate(DataTemplate template)
        {
            if (_collapsedIcon != null && this.CollapsedIcon == null)
            {
                _collapsedIcon.ContentTemplate = template;
            }
        }

        #endregion // UpdateCollapsedTemplate

        #region UpdateCheckBoxIsThreeState

        /// <summary>
        /// Lets the tree change three-state mode on nodes whose checkbox already exists.
        /// </summary>
        internal void UpdateCheckBoxIsThreeState(bool isThreeState)
        {
            if (_checkBox != null)
            {
                _checkBox.IsThreeState = isThreeState;
            }
        }

        #endregion // UpdateCheckBoxIsThreeState

        #region ContentContainer_MouseLeave

        /// <summary>
        /// Leaving clears the tree's hover item before the state refresh, so MouseOver is no longer
        /// chosen.
        /// </summary>
        private void ContentContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.XamTree != null)
            {
                this.XamTree.MouseOverItem = null;
            }

            this.EnsureCommonVisualState();
        }
        #endregion //ContentContainer_MouseLeave

        #region ContentContainer_MouseEnter

        /// <summary>
        /// Entering marks this node as the tree's hover item, which EnsureCommonVisualState then
        /// reads.
        /// </summary>
        private void ContentContainer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.XamTree != null)
            {
                this.XamTree.MouseOverItem = this;
            }
            this.EnsureCommonVisualState();
        }
        #endregion //ContentContainer_MouseEnter

        #region ContentContainer_MouseLeftButtonDown
        /// <summary>
        /// Selects and activates the node by its DataResolved key and arms _isMouseDown for
        /// OnMouseMove and OnMouseLeftButtonUp. Draggable nodes also capture the mouse, so moves
        /// outside the hit area still reach OnMouseMove. Without a tree the press does nothing
        /// here.
        /// </summary>
        private void ContentContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_tree != null)
            {
                _tree.SelectItem(this.DataResolved, true);
                _tree.ActiveItem = this.DataResolved;
                
                _isMouseDown = true;

                if (this.IsDraggableResolved)
                {
                    this.CaptureMouse();
                }
            }
        }
        #endregion //ContentContainer_MouseLeftButtonDown

        #region XamTreeItem_Loaded
        /// <summary>
        /// Scroll requests made before the node was loaded are carried out once, here.
        /// </summary>
        private void XamTreeItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (ScrollToViewWhenLoaded)
            {
                ScrollItemIntoView();
                ScrollToViewWhenLoaded = false;
            }
        }
        #endregion XamTreeItem_Loaded

        #region XamTreeItem_IsEnabledChanged
        private void XamTreeItem_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.EnsureCommonVisualState();
        }
        #endregion //XamTreeItem_IsEnabledChanged

		#region CheckBox_Clicked
		/// <summary>
		/// After a checkbox click, this sets the tree's ActiveItem and gives focus back to the
		/// tree. The check itself arrives through the two-way binding, not here.
		/// </summary>
		private void CheckBox_Clicked(object sender, RoutedEventArgs e)
		{
            if (_tree != null)
            {
                // Make sure this is the active item
                _tree.ActiveItem = this.DataResolved;

                // Restore focus back to the tree so that the user can navigate with the
                // keyboard.
                this._tree.Focus();
            }
        }
		#endregion //CheckBox_Clicked

		#endregion // Private Methods
		#region Fields

		#region Private Fields

        /// <summary>
        /// Created on first use by the XamTreeItems getter, which also keeps its Tree in step with
        /// _tree.
        /// </summary>
        private XamTreeItemsCollection _xamTreeItems;

		#endregion //Private Fields

		#endregion //Fields
	}	
}
