/*
 * Keeps a set of XamTriggerAction objects attached to the same DependencyObject as the collection.
 * OnAttached and OnDetaching attach or detach every item. ItemAdded and ItemRemoved handle single
 * items, but only while the collection itself is attached, so items added beforehand are picked up
 * later by OnAttached.
 */
using System.Windows;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents a collection TriggerActions that can be leveraged by <see cref="XamEventTriggerBase"/>.
    /// </summary>
    public class XamTriggerActionCollection : XamAttachableCollection<XamTriggerAction>
    {
        #region XamAttachableCollection<XamTriggerAction> Members

        /// <summary>
        /// Attaches all <see cref="XamTriggerAction"/>s contained in the collection to the AssociatedObject of the current collection.
        /// </summary>
        public override void OnAttached()
        {
            foreach (XamTriggerAction action in Items)
            {
                action.Attach(AssociatedObject);
            }
        }


        /// <summary>
        /// Detaches the current collection of <see cref="XamTriggerAction"/>s from its associated DependencyObject.
        /// </summary>
        public override void OnDetaching()
        {
            foreach (XamTriggerAction action in Items)
            {
                action.Detach();
            }
        }


        internal override void ItemAdded(XamTriggerAction item)
        {
            // Before the collection is attached there is no owner to pass, so the item waits for
            // OnAttached.
            if (AssociatedObject != null)
            {
                item.Attach(this.AssociatedObject);
            }
        }

        internal override void ItemRemoved(XamTriggerAction item)
        {
            if (AssociatedObject != null)
            {
                item.Detach();
            }
        }

        #endregion
    }
}
