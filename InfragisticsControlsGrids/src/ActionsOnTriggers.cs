/*
 * Trigger actions attach to drag sources, tree items and buttons and react to their events. On
 * drag start, the data type picks the drag channels or cancels the drag. During a drag, an
 * insertion separator is shown, moved and hidden. On drop, a ModifyCollectionInfo holding the
 * area, index, add, swap or remove action and the items is built and passed to the pivot view
 * model's ModifyCollections. The member-filter actions use the Tag of each tree item and of the
 * hosting combo box to revert or keep check states when the drop-down closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using Infragistics.Controls.Menus;
using Infragistics.DragDrop;
using Infragistics.Olap;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    #region XamTriggerAction

    /// <summary>
    /// Represents the base class for Infragistics triggers performed in response to an event.
    /// </summary>
    public abstract class XamTriggerAction : DependencyObject, IAttachableObject
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the value indicating whether the action should be invoked.
        /// True indicates that it should be enabled; false - otherwise.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets the object to which the action is attached.
        /// </summary>
        public DependencyObject AssociatedObject
        {
            // Set only by Attach and Detach, so derived actions can read the object but cannot
            // reassign it.
            get;
            private set;
        }

        #endregion

        #region IAttachableObject Members

        /// <summary>
        /// Attaches to the specified dependency object.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        public void Attach(DependencyObject dependencyObject)
        {
            // Attaching again to the same object does nothing, so OnAttached and its event
            // subscriptions do not run twice. Attaching to another object just replaces the
            // reference and runs OnAttached; OnDetaching runs only through Detach.
            if (this.AssociatedObject != dependencyObject)
            {
                this.AssociatedObject = dependencyObject;
                // Runs after the reference is set, so overrides can use AssociatedObject to
                // subscribe to its events.
                this.OnAttached();
            }
        }

        /// <summary>
        /// Detaches this instance from the associated object.
        /// </summary>
        public void Detach()
        {
            // Runs before the reference is cleared, so overrides can still reach the object to
            // unsubscribe.
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        DependencyObject IAttachableObject.AssociatedObject
        {
            get
            {
                // The explicit interface member exposes the same object read-only to code that
                // only knows IAttachableObject.
                return this.AssociatedObject;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called after the action is attached to an the <see cref="XamTriggerAction.AssociatedObject"/>.
        /// </summary>
        public virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called when the action is detached from an associated object.
        /// </summary>
        public virtual void OnDetaching()
        {
        }

        #endregion

        /// <summary>
        /// Invokes the actions action.
        /// </summary>
        /// <param name="parameter">The parameter which is passed to the action that can use it.</param>
        protected abstract void Invoke(object parameter);

        /// <summary>
        /// Invoke is reached only through this gate. IsEnabled is a plain bool auto-property with a
        /// default of false, so an action does nothing until IsEnabled is set to true.
        /// </summary>
        internal void CallInvoke(object parameter)
        {
            if (this.IsEnabled)
            {
                this.Invoke(parameter);
            }
        }
    }

    #endregion

    #region XamTriggerAction<T>

    /// <summary>
    /// Represents the base class for Infragistics triggers performed in response to an event.
    /// </summary>
    /// <typeparam name="T">The type to which this action can be attached. 
    /// Normally this is <see cref="DependencyObject"/>.</typeparam>
    public abstract class XamTriggerAction<T> : XamTriggerAction
        where T : DependencyObject
    {
        #region Public Properties

        /// <summary>
        /// Gets the object to which the action is attached.
        /// The <see cref="XamTriggerAction{T}.AssociatedObject"/> property will return the object that is attached to the specified TriggerBase.
        /// Invoke() can then use the object to get and/or change its condition.
        /// The type of object that will be returned is determined by the type parameter of the TriggerBase that is passed in.
        /// This causes compile-time type safety as well, and can only return an object of that type, or any type assignable from it. 
        /// For example, if TriggerBase is TriggerBase&lt;Control&gt;, the returned object can be cast to Control or UIElement, because that what they are assignable from.
        /// </summary>
        protected new T AssociatedObject
        {
            get
            {
                // Direct cast: it returns null while detached, and it throws InvalidCastException
                // if the action was attached to something that is not a T.
                return (T)base.AssociatedObject;
            }
        }

        #endregion
    }

    #endregion

    #region DragStartTriggerAction

    /// <summary>
    /// This action sets corresponding channels to the <see cref="Infragistics.DragDrop.DragSource"/> used as action trigger.
    /// </summary>
    public class DragStartTriggerAction : XamTriggerAction<DragSource>
    {
        #region XamDragStartAction

        /// <summary>
        /// Invokes the actions action.
        /// </summary>
        /// <param name="parameter">The parameter which is passed to the action that can use it.</param>
        protected override void Invoke(object parameter)
        {
            // Clears channels first, so each drag carries only the channels chosen below for the
            // current data; otherwise channels added for earlier data would remain on the source.
            this.AssociatedObject.DragChannels.Clear();

            // The parameter must be drag-start event args, or this cast throws.
            var dragStartEventArgs = (DragDropStartEventArgs)parameter;
            var data = dragStartEventArgs.Data;
            if (data == null)
            {
                // If data is not set in custom Starting event handler,
                // fall back to the originator data item.
                var originator = this.AssociatedObject.AssociatedObject as FrameworkElement;
                // If the originator is not a FrameworkElement, data stays null, matches none of
                // the types below, and the drag is cancelled.
                if (originator != null)
                {
                    data = originator.DataContext;
                    // Writing the fallback back into the args makes the data context the payload
                    // that later drag events, such as Drop and DragEnd, see as their data.
                    dragStartEventArgs.Data = data;
                }
            }


            // Tests run in order, so data that is both a measure and a hierarchy gets only the
            // Measures channel.
            if (data is IMeasure || data is IMeasureViewModel)
            {
                // is measure or measure view model, set measures drag channel
                this.AssociatedObject.DragChannels.Add("Measures");
            }
            else if ((data is IFilterViewModel || data is IHierarchy))
            {
                // is level or level viewmodel or hierarchy or dimension viewmodel, set rows, columns and filters drag channel
                this.AssociatedObject.DragChannels.Add("Rows");
                // A hierarchy or filter view model can go to any of the three axis areas, so it
                // joins all three channels; drop targets must declare the same channel names to
                // accept it.
                this.AssociatedObject.DragChannels.Add("Columns");
                this.AssociatedObject.DragChannels.Add("Filters");
            }
            else if (data is IMeasureListViewModel)
            {
                // is measureList, set measureList drag channel
                this.AssociatedObject.DragChannels.Add("MeasureList");
            }
            else
            {
                // unknown, set cancel
                dragStartEventArgs.Cancel = true;
            }
        }

        #endregion
    }

    #endregion

    #region DropTriggerAction

    /// <summary>
    /// This action handles drop, drag over and enter operations over the <see cref="DragSource"/> and Delete area.
    /// Drop operations are handled to handle insert, move and delete operations.
    /// Drag over and enter operations are handled to show the visual indicator where the result of the operation will be.
    /// </summary>
    public class DropTriggerAction : XamTriggerAction<DragSource>
    {
        #region Invoke

        /// <summary>
        /// Invokes the actions action. The operations are handled by the drag and drop event handlers.
        /// </summary>
        /// <param name="parameter">The parameter which is passed to the action that can use it.</param>
        protected override void Invoke(object parameter)
        {
        }

        #endregion

        #region AssociatedObjectChanged

        /// <summary>
        /// Called after the action is attached to an the <see cref="XamTriggerAction.AssociatedObject"/>.
        /// </summary>
        public override void OnAttached()
        {
            // These subscriptions are paired one for one with the removals in OnDetaching; adding
            // an event in one place but not the other would leave a handler behind or run it
            // twice.
            base.OnAttached();

            if (AssociatedObject != null)
            {
                AssociatedObject.DragOver += this.AssociatedObjectDragOver;
                AssociatedObject.Drop += this.AssociatedObjectDrop;
                AssociatedObject.DragEnter += this.AssociatedObjectDragEnter;
                AssociatedObject.DragLeave += this.AssociatedObjectDragLeave;
                AssociatedObject.DragEnd += this.AssociatedObjectDragEnd;
            }
        }

        private void AssociatedObjectDragEnter(object sender, DragDropCancelEventArgs e)
        {
            // Watching the separator from drag enter lets DropIndex changes refresh the drag
            // layout; DragLeave and DragEnd remove this subscription.
            var separator = ItemsSeparatorProvider.GetSeparator(e.DropTarget);
            if (separator != null)
            {
                separator.PropertyChanged += SeparatorPropertyChanged;
            }
        }

        #endregion

        #region OnDetaching

        /// <summary>
        /// Called when the action is detached from an associated object.
        /// </summary>
        public override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.DragOver -= this.AssociatedObjectDragOver;
                AssociatedObject.Drop -= this.AssociatedObjectDrop;
                AssociatedObject.DragEnter -= this.AssociatedObjectDragEnter;
                AssociatedObject.DragLeave -= this.AssociatedObjectDragLeave;
                AssociatedObject.DragEnd -= this.AssociatedObjectDragEnd;
            }
        }

        #endregion

        #region AssociatedObjectDragEnd

        /// <summary>
        /// Handles the DragEnd event of the AssociatedObject control. Removes the visual indicator and handles remove operation
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.DragDrop.DragDropEventArgs"/> instance containing the event data.</param>
        private void AssociatedObjectDragEnd(object sender, DragDropEventArgs e)
        {
            // DragEnd can arrive without a drop target, and then no separator or delete cleanup
            // happens.
            if (e.DropTarget != null)
            {
                var separator = ItemsSeparatorProvider.GetSeparator(e.DropTarget);
                if (separator != null)
                {
                    separator.PropertyChanged -= SeparatorPropertyChanged;
                    separator.Hide();
                }

                var type = XamPivotGrid.GetPivotPartType(e.DropTarget);

                // Process Delete operation only at original area
                if (type == PivotPartType.DeleteArea && e.Data is IAreaItemViewModel)
                {
                    // Delete is performed over the delete area
                    // Only view models can be removed, not entire dimensions
                    DragDropManager.SetDragSource(e.DragSource, null);
                    DragDropManager.SetDropTarget(e.DragSource, null);
                    // Also clears the collection info attached by the drop handler and the event
                    // triggers on this drag source, so the deleted item's source no longer carries
                    // the last change or these actions.
                    PivotCollectionModifier.SetCollectionInfo(this.AssociatedObject, null);
                    this.AssociatedObject.SetValue(XamTriggers.EventTriggersProperty, null);
                }
            }
        }

        #endregion

        #region AssociatedObjectDragLeave

        /// <summary>
        /// Handles the DragLeave event of the AssociatedObject control. Removes the visual indicator.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.DragDrop.DragDropEventArgs"/> instance containing the event data.</param>
        private void AssociatedObjectDragLeave(object sender, DragDropEventArgs e)
        {
            // Unsubscribes before hiding, so hiding the separator does not trigger another layout
            // refresh for a target the pointer has left.
            var separator = ItemsSeparatorProvider.GetSeparator(e.DropTarget);
            if (separator != null)
            {
                separator.PropertyChanged -= SeparatorPropertyChanged;
                separator.Hide();
            }
        }

        #endregion

        #region AssociatedObjectDragOver

        /// <summary>
        /// Handles the DragOver event of the AssociatedObject control. Shows the visual indicator if the operation is Copy or Move..
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.DragDrop.DragDropMoveEventArgs"/> instance containing the event data.</param>
        private void AssociatedObjectDragOver(object sender, DragDropMoveEventArgs e)
        {
            // The root visual is the reference for the pointer position, so ShowSeparator receives
            // coordinates relative to the whole application.
            UIElement root = Application.Current.RootVisual;
            
            var type = XamPivotGrid.GetPivotPartType(e.DropTarget);

            if (type == PivotPartType.DeleteArea)
            {
                // Setting the operation type to DropNotAllowed shows the "Delete" cursor.
                e.OperationType = OperationType.DropNotAllowed;
            }
            else
            {
                // Resets any DropNotAllowed left from an earlier DragOver above the delete area,
                // so the cursor returns to normal once the pointer leaves it.
                e.OperationType = null;

                var separator = ItemsSeparatorProvider.GetSeparator(e.DropTarget);
                if (separator != null)
                {
                    // The drop target is cast directly, so any element that has a separator must
                    // be a FrameworkElement. The separator is placed at the pointer and its
                    // DropIndex is read again on Drop.
                    ItemsSeparatorProvider.ShowSeparator((FrameworkElement)e.DropTarget, e.GetPosition(root), separator);
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the separator.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void SeparatorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DropIndex changes refresh the drag layout, so the drag visual updates once per
            // change of insertion position, not on every pointer move.
            if (e.PropertyName == "DropIndex")
            {
                DragDropManager.RefreshDragLayout();
            }
        }
        #endregion

        #region AssociatedObjectDrop

        /// <summary>
        /// Handles the Drop event of the AssociatedObject control. Processes the insert and move operation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.DragDrop.DropEventArgs"/> instance containing the event data.</param>
        private void AssociatedObjectDrop(object sender, DropEventArgs e)
        {
            // This code processes following operations - add new level/filter view model, move level/filter view model,
            // add new measure/measure view model, move measure/measure view model, copy dimension (hierarchy).

            // All of those operations don't need more information about the drop point than the index and type of the modified part.

            #region Validation

            var templatedParent = TemplatedParentHelper.GetTemplatedParentInstance<IPivotViewModel>(e.DropTarget);
            // Drops onto elements with no pivot view model host are ignored.
            if (templatedParent == null)
            {
                return;
            }

            var viewModel = templatedParent.DataSource;
            if (viewModel == null)
            {
                return;
            }

            var hierarchy = e.Data as IHierarchy;

            var type = XamPivotGrid.GetPivotPartType(e.DropTarget);

            // If drag data is Hierarchy and PartType is Delete area, then
            // don't do anything.
            if (hierarchy != null && type == PivotPartType.DeleteArea)
            {
                // Dropping a whole hierarchy on the delete area does nothing. Only items already
                // in an area can be removed, which matches the DragEnd cleanup that also requires
                // IAreaItemViewModel.
                return;
            }

            #endregion

            // One info object per drag source is reused. Items is cleared so an earlier drop's
            // items are not resent, while Index, PivotPartType and ChangeAction are all
            // overwritten below.
            var collectionInfo = PivotCollectionModifier.GetCollectionInfo(this.AssociatedObject);
            if (collectionInfo == null)
            {
                collectionInfo = new ModifyCollectionInfo();
                PivotCollectionModifier.SetCollectionInfo(this.AssociatedObject, collectionInfo);
            }
            else
            {
                collectionInfo.Items.Clear();
            }

            collectionInfo.PivotPartType = type;

            var separator = ItemsSeparatorProvider.GetSeparator(e.DropTarget);
            if (separator != null)
            {
                // DropIndex is where the indicator was last placed during DragOver; the separator
                // is hidden here because the drop is complete.
                collectionInfo.Index = separator.DropIndex;
                separator.Hide();
            }
            else
            {
                // Without a separator, the item goes to position zero, the start of the area.
                collectionInfo.Index = 0;
            }

            // get how items should be modified - remove the item, add the item or replace the instance
            if (type == PivotPartType.DeleteArea)
            {
                // If the drop target is DeleteArea, then remove the dropped data from the collection
                collectionInfo.ChangeAction = NeedChangeAction.Remove;
            }
            else
            {
                // Drop target is Axis or HorizontalPanel
                // If dragged item is found in the collection then move the item
                // otherwise add the dragged item to the collection
                var itemsControl = e.DropTarget as ItemsControl;
                if (itemsControl != null)
                {
                    // Contains uses the items' equality, so an item already shown in this area is
                    // moved (Swap) rather than added twice. For example, dragging the second level
                    // of the rows area in front of the first gives Swap with the separator's
                    // index.
                    collectionInfo.ChangeAction = itemsControl.Items.Contains(e.Data) ? NeedChangeAction.Swap : NeedChangeAction.Add;
                }
                else
                {
                    // For panel targets, membership is found by comparing each child's DataContext
                    // with the dragged data through Equals; the first match decides Swap.
                    var panel = PanelItemsSeparator.GetPanel(e.DropTarget);
                    bool isChildFound = false;
                    if (panel != null)
                    {
                        foreach (var child in panel.Children)
                        {
                            var childElement = child as FrameworkElement;
                            if (childElement != null &&
                                childElement.DataContext != null &&
                                childElement.DataContext.Equals(e.Data))
                            {
                                collectionInfo.ChangeAction = NeedChangeAction.Swap;
                                isChildFound = true;
                                break;
                            }
                        }
                    }

                    // No matching child, or no panel at all, means the item is added.
                    if (!isChildFound)
                    {
                        collectionInfo.ChangeAction = NeedChangeAction.Add;
                    }
                }

            }

            // if the hierarchy exists it should be added, otherwise it's a measure or a view model
            if (hierarchy != null && hierarchy.Levels != null && hierarchy.Levels.Count > 0)
            {
                // when a dimension is dropped the filter view model of the hierarchy must be created
                var filterViewModel = viewModel.CreateFilterViewModel(hierarchy);
                // A hierarchy with no levels skips this branch; since it is not a measure, it is
                // passed on below as the raw dragged object.
                collectionInfo.Items.Add(filterViewModel);
            }
            else
            {
                var measure = e.Data as IMeasure;
                if (measure != null)
                {
                    // A raw measure from the data source is wrapped in a new measure view model,
                    // while view models dragged between areas pass through unchanged.
                    var measureViewModel = viewModel.CreateMeasureViewModel(measure);
                    collectionInfo.Items.Add(measureViewModel);
                }
                else
                {
                    // otherwise the dropped object should be a view model or other object.
                    collectionInfo.Items.Add(e.Data);
                }
            }

            // do the modification, let pivot grid to create corresponding grid collection
            viewModel.ModifyCollections(collectionInfo);
        }

        #endregion
    }

    #endregion

    #region XamTreeItemLoadedAction

    /// <summary>
    /// Represents a trigger action for handling the behavior for <see cref="XamTreeItem"/> instances.
    /// </summary>
    public class XamTreeItemLoadedAction : XamTriggerAction<XamTreeItem>
    {
        /// <summary>
        /// Called when the action is detached from an associated object.
        /// </summary>
        public override void OnDetaching()
        {
            // Removes the handlers added in Invoke: the tree's for root items (for other items no
            // handler was added, and removing one that is absent does nothing) and the combo box's.
            // An item without a tree had neither added.
            if (this.AssociatedObject.XamTree != null)
            {
                this.AssociatedObject.XamTree.ItemCheckChanged -= this.XamTreeItemCheckChanged;
                var parentComboBox = TemplatedParentHelper.GetTemplatedParentInstance<ComboBox>(this.AssociatedObject.XamTree);
                if (parentComboBox != null)
                {
                    parentComboBox.DropDownClosed -= this.DropDownClosed;
                }
            }

            base.OnDetaching();
        }

        /// <summary>
        /// Invokes the actions action.
        /// </summary>
        /// <param name="parameter">The parameter which is passed to the action that can use it.</param>
        protected override void Invoke(object parameter)
        {
            // the tag value is used to distinct between two states: state to parent - if changed, update parent - actually set at and parent update, at is set only if parent has never changed value since drop down opened 
            this.AssociatedObject.Tag = this.AssociatedObject.IsChecked;
            // The item's own check state was already recorded in Tag above, so even an item
            // without a tree keeps a state to restore.
            if (this.AssociatedObject.XamTree == null)
            {
                return;
            }

            // if the item is root, subscribe to the XamTree.ItemCheckChanged event. The trigger is used with DataTemplate and hierarchical items - the root item can't be found.
            // The item has reference to the XamTree itself and the even is routed, so it's safe (except in the very specified complex scenario).
            if (this.AssociatedObject.ParentItem == null)
            {
                // Only root items subscribe, so one handler serves a root and all its descendants,
                // because the check event is raised on the tree.
                this.AssociatedObject.XamTree.ItemCheckChanged += this.XamTreeItemCheckChanged;
            }

            // on item loaded, take the parent "savedState" and check wether its check state has been changed during drop-down opened

            // if the item's parent isn't null, check whether anything above changed, if set to true update parent, if not, do nothing
            if (this.AssociatedObject.ParentItem != null)
            {
                // Resolves the parent to its tree item so the parent's saved Tag can be compared
                // with its current IsChecked.
                var parentItem = this.AssociatedObject.XamTree.ResolveXamTreeItem(this.AssociatedObject.ParentItem);
                // Tag holds the state saved at load or at the last confirm, and IsChecked the
                // current one; a difference means the parent was toggled while the drop-down was
                // open.
                var tagState = (bool?)parentItem.Tag;
                var itemState = parentItem.IsChecked;

                // the check is whether state has changed - do not use IsChecked before the state is different
                if (tagState != itemState)
                {
                    // For example, a parent is saved unchecked (Tag false), and the user checks it
                    // before expanding it. The child then takes false, the parent's saved state,
                    // as its own restore value, so cancelling returns it to unchecked along with
                    // the parent.
                    this.AssociatedObject.Tag = parentItem.Tag;
                }
            }

            // add the PositiveButton (cancel button) event handler - sets the item check value to the original state and is triggered only if the item check value has not changed before
            var parentComboBox = TemplatedParentHelper.GetTemplatedParentInstance<ComboBox>(this.AssociatedObject.XamTree);
            // The combo box's Tag is set to true here, meaning close without confirmation; the OK
            // button's action sets it to false, and DropDownClosed reads it to decide whether to
            // revert.
            if (parentComboBox != null)
            {   
                // flag which distinguishes whether to process the changes or not
                parentComboBox.Tag = true;
                // Removing before adding keeps exactly one DropDownClosed handler per action, even
                // when Invoke runs again for the same item.
                parentComboBox.DropDownClosed -= this.DropDownClosed;
                parentComboBox.DropDownClosed += this.DropDownClosed;
            }
        }

        private void XamTreeItemCheckChanged(object sender, CheckChangedEventArgs e)
        {
            // if the XamTree has an item, then it has its ComboBox visible and it can refresh the grid - we don't need to refresh it all the time

            var xamTree = sender as XamTree;
            // Only a tree that has items makes the refresh command re-evaluate whether it can
            // execute; an empty tree is skipped.
            if (xamTree != null && xamTree.Items.Count > 0)
            {
                CommandSourceManager.NotifyCanExecuteChanged(typeof(RefreshGridCommand));
            }
        }

        private void DropDownClosed(object sender, EventArgs e)
        {
            var combobox = sender as ComboBox;
            if (combobox != null)
            {
                //if drop-down close button was clicked (yes - true, no - false, else null)
                var value = (bool?)combobox.Tag;
                // True, which Invoke sets, or null reverts each item to its saved Tag. Only false,
                // set by the OK button, keeps the new state and saves it as the next restore
                // point. For example, an item saved checked that the user unchecks and then
                // cancels returns to checked.
                if ((value != null && (bool)value) || value == null)
                {
                    // if PositiveButton is clicked, do not process further, just set the IsChecked to the original state
                    this.AssociatedObject.IsChecked = (bool?)this.AssociatedObject.Tag;
                }
                else
                {
                    // set the tag to the current IsChecked so the item doesn't have to wait for the parent to process value check change
                    this.AssociatedObject.Tag = this.AssociatedObject.IsChecked;
                }
            }
        }
    }

    #endregion

    #region ComboBoxCloseEventTrigger

    /// <summary>
    /// Defines a trigger action, which closes the member filter drop-down
    /// on click OK and Cancel buttons in member filter.
    /// </summary>
    public class ComboBoxCloseEventTrigger : XamTriggerAction<Button>
    {
        #region XamComboBoxToggleButtonAction

        /// <summary>
        /// Invokes the actions action.
        /// </summary>
        /// <param name="parameter">The parameter which is passed to the action that can use it.</param>
        protected override void Invoke(object parameter)
        {
            // The button sits inside the drop-down template, and the combo box is found as the
            // nearest element up the tree whose recorded owner is a ComboBox.
            var comboBox = TemplatedParentHelper.GetTemplatedParentInstance<ComboBox>(this.AssociatedObject);

            // Only a button named "OKButton" marks confirmation. Any other button using this
            // action leaves the Tag unchanged, which DropDownClosed treats as a cancel while it is
            // still true.
            if (this.AssociatedObject.Name == "OKButton")
            {
                // mark that OKButton is clicked
                comboBox.Tag = false;
            }

            // close the drop-down
            comboBox.IsDropDownOpen = false;
        }

        #endregion
    }

    #endregion
}
