/*
 * Base for an ObservableCollection that belongs to one DependencyObject at a time and passes its
 * membership changes to per-item hooks. Attach stores the owner and then calls OnAttached. Detach
 * calls OnDetaching and then clears the owner. OnCollectionChanged and ClearItems send each added
 * or removed item to ItemAdded or ItemRemoved, so subclasses can keep their items attached to the
 * same owner as the collection.
 */
using System;
using System.Collections.ObjectModel;

using System.Windows;
using System.Collections.Specialized;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents an attachable collection to a DependencyObject..
    /// </summary>
    /// <typeparam name="T">The type of object contained in the collection.</typeparam>
    public abstract class XamAttachableCollection<T> : ObservableCollection<T>, IAttachableObject
    {
        #region IAttachableObject Members

        /// <summary>
        /// Null until Attach succeeds and null again after Detach; subclasses test it to decide
        /// whether a newly added item must be attached at once.
        /// </summary>
        public DependencyObject AssociatedObject
        {
            get; private set;
        }

        /// <summary>
        /// Attaches the collection to the specified DependencyObject and raises the <see cref="OnAttached"/> method.
        /// </summary>
        /// <param name="dependencyObject">The object to attach to.</param>
        public void Attach(DependencyObject dependencyObject)
        {
            var rootVisual = Application.Current.RootVisual;

            // Attaching again to the current owner does nothing, and so does Attach(null) on an
            // unattached collection. Any other target while attached, null included, throws
            // InvalidOperationException, so a collection serves only one owner; call Detach before
            // moving it.
            if (dependencyObject != AssociatedObject)
            {
                if (this.AssociatedObject != null)
                {
                    throw new InvalidOperationException();
                }

                // The owner is stored before OnAttached runs because the overrides read
                // AssociatedObject to attach their items.
                this.AssociatedObject = dependencyObject;
                this.OnAttached();
            }
        }


        /// <summary>
        /// Detaches the collection from the previously attached DependencyObject and raises the <see cref="OnDetaching"/> method.
        /// </summary>
        public void Detach()
        {
            // OnDetaching runs while AssociatedObject is still set, so overrides can still reach
            // the owner; it is called even when nothing is attached.
            OnDetaching();
            this.AssociatedObject = null;
        }

        /// <summary>
        /// Called after the collection is attached to an associated DependencyObject.
        /// </summary>
        public abstract void OnAttached();

        /// <summary>
        /// Called when the collection is detaching from its associated object.
        /// </summary>
        public abstract void OnDetaching();


        #endregion

        #region ObservableCollection<T> Members

        /// <summary>
        /// Handles a change of the collection by passing added and removed items to <see cref="ItemAdded"/> and <see cref="ItemRemoved"/>.
        /// </summary>
        /// <param name="e">Arguments describing the change.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove reach the hooks, and Replace reaches both; Move reaches neither, and
            // the items that Clear removes are passed by ClearItems, since its Reset carries none.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (T newItem in e.NewItems)
                    {
                      this.ItemAdded(newItem);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (T removedItem in e.OldItems)
                    {
                        this.ItemRemoved(removedItem);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    this.ItemRemoved((T)e.OldItems[0]);
                    this.ItemAdded((T)e.NewItems[0]);
                    break;
            }

            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Removes all items and passes each of them to <see cref="ItemRemoved"/>.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T removedItem in this.Items)
            {
                this.ItemRemoved(removedItem);
            }

            base.ClearItems();
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Called once for each item of an Add or Replace change and never for items already present
        /// at attach time; those are handled by OnAttached.
        /// </summary>
        internal abstract void ItemAdded(T item);

        internal abstract void ItemRemoved(T item);

        #endregion
    }
}
