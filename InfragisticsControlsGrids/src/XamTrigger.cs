/*
 * Lets any DependencyObject carry a list of event triggers through the EventTriggers attached
 * property. Each trigger uses reflection to find a public event on its owner by name and hooks a
 * private handler to it. When the event fires, the handler passes the event arguments to every
 * action in the trigger's Actions collection. The attached collection attaches its triggers to the
 * element, and each trigger then attaches its actions, so one Attach on the collection wires the
 * whole tree and Detach undoes it.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Reflection;


namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Static holder of the EventTriggers attached property; no setter is shown, so the collection
    /// is created through GetEventTriggers.
    /// </summary>
    public static class XamTriggers
    {
        /// <summary>
        /// Represents the identifier of the EventTriggers dependency property.
        /// </summary>
        public static readonly DependencyProperty EventTriggersProperty = DependencyProperty.RegisterAttached(
            "EventTriggers",
            typeof (XamEventTriggerCollection),
            typeof (XamTriggers),
            new PropertyMetadata(OnEventTriggersChanged)
            );

        /// <summary>
        /// Gets the value of the EventTriggers property on a given DependencyObject.
        /// </summary>
        /// <param name="obj">The object holding the EventTriggers proeprty.</param>
        /// <returns>The current EventTriggers for the object.</returns>
        public static XamEventTriggerCollection GetEventTriggers(DependencyObject obj)
        {
            // On first access a new collection is created and stored; that SetValue raises
            // OnEventTriggersChanged, which attaches it to obj, so callers always get a collection
            // attached to obj.
            XamEventTriggerCollection triggers = (XamEventTriggerCollection)obj.GetValue(EventTriggersProperty);

            if (triggers == null)
            {
                triggers = new XamEventTriggerCollection();
                obj.SetValue(EventTriggersProperty, triggers);
            }

            return triggers;
        }


        private static void OnEventTriggersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldCollection = e.OldValue as XamEventTriggerCollection;
            var newCollection = e.NewValue as XamEventTriggerCollection;

            if (oldCollection != newCollection)
            {
                // The old collection is detached only if it is attached, so a collection that was
                // never attached does not run OnDetaching.
                if (oldCollection != null && oldCollection.AssociatedObject != null)
                {
                    oldCollection.Detach();
                }

                // Attach throws InvalidOperationException if the new collection is already
                // attached to another element, so one collection cannot be shared by two elements.
                if (newCollection != null && d != null)
                {
                    newCollection.Attach(d);
                }
            }
        }
    }

    /// <summary>
    /// Represents a Trigger that listens for an Event on its source and invokes a set of TriggerActions.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class XamEventTriggerBase : DependencyObject, IAttachableObject
    {
        /// <summary>
        /// Defines the Name of the default event.
        /// </summary>
        private const string DefaultEventName = "Loaded";

        /// <summary>
        /// Defines the name of the default method handler.
        /// </summary>
        private const string EventHandlerName = "OnEventRaised";

        /// <summary>
        /// Represents the identifier of the Actions dependency property.
        /// </summary>
        public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
            "Actions",
            typeof(XamTriggerActionCollection),
            typeof(XamEventTriggerBase),
            null
            );

        /// <summary>
        /// Represents the identifier fo the EventName dependency property.
        /// </summary>
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName",
            typeof(string),
            typeof(XamEventTriggerBase),
            new PropertyMetadata(OnEventNameChanged)
            );

        private DependencyObject _associatedObject;
        private string _registeredEventName;

        /// <summary>
        /// The internal constructor keeps derivation inside this assembly; each trigger gets its
        /// own Actions collection here because the property is registered without metadata and so
        /// without a default value.
        /// </summary>
        internal XamEventTriggerBase()
        {
            var triggerActions = new XamTriggerActionCollection();
            this.SetValue(XamEventTriggerBase.ActionsProperty, triggerActions);
        }

        #region Public Interface

        /// <summary>
        /// Gets or sets a string that represents the name of the event that will fire this trigger.
        /// </summary>
        public string EventName
        {
            get
            {
                return (string)GetValue(EventNameProperty);
            }
            set
            {
                SetValue(XamEventTriggerBase.EventNameProperty, value);
            }
        }

        /// <summary>
        /// Gets the collection of XamTriggerActions that this XamEventTrigger will invoke when the specified event is raised.
        /// </summary>
        public XamTriggerActionCollection Actions
        {
            get
            {
                return (XamTriggerActionCollection)GetValue(XamEventTriggerBase.ActionsProperty);
            }
        }

        #endregion

        #region Private Implementation
        /// <summary>
        /// A null or empty EventName falls back to Loaded, so a trigger with no name fires when its
        /// element is loaded.
        /// </summary>
        private string ResolveEventName()
        {
            if (!string.IsNullOrEmpty(EventName))
            {
                return EventName;
            }

            return DefaultEventName;
        }

        /// <summary>
        /// Does nothing when unattached. GetEvent finds only public events by name on the owner's
        /// runtime type, and an unknown name is ignored without error. The delegate is built for
        /// the event's own handler type but bound to the private OnEventRaised, so that handler
        /// type must be able to bind to an (object, EventArgs) method, or CreateDelegate throws.
        /// </summary>
        private void RegisterEvent()
        {
            string eventName = this.ResolveEventName();

            if (this.AssociatedObject != null)
            {
                this._registeredEventName = eventName;
                EventInfo evt = this.AssociatedObject.GetType().GetEvent(eventName);

                if (evt != null && evt.EventHandlerType != null)
                {
                    BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance;
                    MethodInfo methodInfo = typeof(XamEventTriggerBase).GetMethod(EventHandlerName, bindingFlags);

                    Delegate eventDelegate = Delegate.CreateDelegate(evt.EventHandlerType, this, methodInfo);
                    evt.AddEventHandler(this.AssociatedObject, eventDelegate);
                }
            }
        }

        /// <summary>
        /// Removes the handler from the event it was registered on, which is still the old one
        /// while EventName changes. Builds a new delegate instead of keeping the registered one;
        /// removal still matches because delegates with the same target and method compare equal.
        /// </summary>
        private void UnregisterEvent()
        {
            string eventName = this._registeredEventName;

            if (this.AssociatedObject != null)
            {
                EventInfo evt = this.AssociatedObject.GetType().GetEvent(eventName);

                if (evt != null && evt.EventHandlerType != null)
                {
                    BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance;
                    MethodInfo methodInfo = typeof(XamEventTriggerBase).GetMethod(EventHandlerName, bindingFlags);

                    Delegate eventDelegate = Delegate.CreateDelegate(evt.EventHandlerType, this, methodInfo);
                    evt.RemoveEventHandler(this.AssociatedObject, eventDelegate);
                }
            }
        }

        /// <summary>
        /// Re-subscribes when EventName changes on an attached trigger; on an unattached trigger
        /// both calls return at once because AssociatedObject is null.
        /// </summary>
        private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var trigger = d as XamEventTriggerBase;

            if (trigger != null)
            {
                // Unregister event.
                trigger.UnregisterEvent();

                // Register event.
                trigger.RegisterEvent();
            }
        }

        /// <summary>
        /// Gets the object that the <see cref="XamEventTriggerBase"/> is attached to.
        /// </summary>
        protected DependencyObject AssociatedObjectBase
        {
            // Returns the same field as AssociatedObject, exposed to subclasses.
            get
            {
                return _associatedObject;
            }
        }

        /// <summary>
        /// Called for each TriggerAction in the Actions collection, causing them to execute.
        /// </summary>
        /// <param name="parameter">The parameter that will be passed to each TriggerAction's CallInvoke method.</param>
        protected void InvokeActions(object parameter)
        {
            // Actions run in collection order and all receive the same parameter; when invoked by
            // the event, that parameter is the event's EventArgs.
            foreach (XamTriggerAction triggerAction in Actions)
            {
                triggerAction.CallInvoke(parameter);
            }
        }

        /// <summary>
        /// Found by name through EventHandlerName with NonPublic and Instance flags, so renaming
        /// it, making it static or changing its signature breaks both RegisterEvent and
        /// UnregisterEvent.
        /// </summary>
        private void OnEventRaised(object sender, EventArgs args)
        {
            this.InvokeActions(args);
        }

        #endregion

        #region IAttachableObject Interface
        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        protected virtual void OnAttached()
        {
            
        }

        /// <summary>
        /// Called when the behavior is attaching from its AssociatedObject.
        /// </summary>
        protected virtual void OnDetaching()
        {

        }

        /// <summary>
        /// The owner is stored first because RegisterEvent reads it. Actions are then attached one
        /// by one, and OnAttached runs last for subclasses. Repeated calls are not guarded: a
        /// second Attach adds another handler to the event.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            _associatedObject = dependencyObject;

            this.RegisterEvent();

            foreach (var action in this.Actions)
            {
                action.Attach(_associatedObject);
            }

            this.OnAttached();
        }

        /// <summary>
        /// Detaches the behavior from its AssociatedObject.
        /// </summary>
        public void Detach()
        {
            // Actions are detached and OnDetaching runs before the handler is removed;
            // _associatedObject is cleared last because UnregisterEvent returns without acting
            // once it is null.
            foreach (var action in this.Actions)
            {
                action.Detach();
            }

            this.OnDetaching();

            this.UnregisterEvent();

            _associatedObject = null;
        }

        /// <summary>
        /// Gets the DependencyObject the Trigger is attached to.
        /// </summary>
        public DependencyObject AssociatedObject
        {
            get
            {
                return _associatedObject;
            }
        }
        #endregion
    }

    /// <summary>
    /// Hides AssociatedObject with a property typed as T; the cast returns null when unattached and
    /// throws InvalidCastException when the attached object is not a T.
    /// </summary>
    public abstract class XamEventTrigger<T> :XamEventTriggerBase where T: DependencyObject
    {
        public new T AssociatedObject
        {
            get
            {
                return (T)base.AssociatedObject;
            }
        }
    }
    /// <summary>
    /// The concrete trigger for any DependencyObject, since both base types are abstract.
    /// </summary>
    public sealed class XamEventTrigger : XamEventTrigger<DependencyObject>
    {

    }
}
