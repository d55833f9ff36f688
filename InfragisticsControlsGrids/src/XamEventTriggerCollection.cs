/*
 * Applies the same pattern to event triggers: attaching the collection attaches every
 * XamEventTriggerBase in it to the owner, which makes each one subscribe to its event, and
 * detaching undoes this.
 */
namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents a collection of <see cref="XamEventTriggerBase"/>s.
    /// </summary>
    public class XamEventTriggerCollection : XamAttachableCollection<XamEventTriggerBase>
    {
        #region XamAttachableCollection<XamEventTriggerBase> Members

        /// <summary>
        /// Attaches all <see cref="XamEventTriggerBase"/>s contained in the collection to the AssociatedObject of the current collection.
        /// </summary>
        public override void OnAttached()
        {
            foreach (var trigger in this.Items)
            {
                trigger.Attach(this.AssociatedObject);
            }
        }

        /// <summary>
        /// Detaches all attached <see cref="XamEventTriggerBase"/>s from the current collection's AssociatedObject.
        /// </summary>
        public override void OnDetaching()
        {
            foreach (var eventTrigger in this.Items)
            {
                eventTrigger.Detach();
            }
        }

        
        internal override void ItemAdded(XamEventTriggerBase item)
        {
            // A trigger added after the collection is attached starts listening at once; before
            // that, OnAttached handles it.
            if (AssociatedObject != null)
            {
                item.Attach(this.AssociatedObject);
            }
        }

        internal override void ItemRemoved(XamEventTriggerBase item)
        {
            // Detaching a removed trigger unsubscribes it from the owner's event, so it stops
            // invoking its actions.
            if (AssociatedObject != null)
            {
               item.Detach();
            }
        }

        #endregion
    }
}
