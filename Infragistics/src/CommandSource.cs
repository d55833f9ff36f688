using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>
	/// Runs a command when an event of the element it is attached to (through <see cref="Commanding"/>) is raised.
	/// </summary>
	/// <remarks>
	/// <para class="body">When <see cref="EventName"/> is raised, the source resolves its command and offers it to the targets
	/// that support it: first the element and its ancestors that are <see cref="ICommandTarget"/>s, then the targets registered with
	/// <see cref="CommandSourceManager"/>. Each target gives the parameter the command runs with against it, and the command runs
	/// against the targets in turn until one of them sets <see cref="Handled"/>. With no target the command runs once with <see cref="Parameter"/>.
	/// The command is asked whether it can run with <see cref="ParameterResolved"/>: <see cref="Parameter"/> when it is set, otherwise the
	/// target's parameter.</para>
	/// </remarks>
	public abstract class CommandSource : DependencyObject
	{
		#region Members

		private const string DefaultEventName = "Click";

		private ICommand _command;
		private EventInfo _hookedEvent;
		private Delegate _hookedHandler;

		#endregion //Members

		#region Properties

		#region EventName

		/// <summary>
		/// Identifies the <see cref="EventName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
			"EventName", typeof(string), typeof(CommandSource), new PropertyMetadata(DefaultEventName, EventNameChanged));

		/// <summary>
		/// Gets or sets the name of the event of the source element that runs the command. "Click" by default.
		/// </summary>
		public string EventName
		{
			get { return (string)this.GetValue(EventNameProperty); }
			set { this.SetValue(EventNameProperty, value); }
		}

		private static void EventNameChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			CommandSource source = (CommandSource)obj;
			if (source.SourceElement != null)
			{
				source.UnhookEvent();
				source.HookEvent();
			}
		}

		#endregion //EventName

		#region Parameter

		/// <summary>
		/// Identifies the <see cref="Parameter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ParameterProperty = DependencyProperty.Register(
			"Parameter", typeof(object), typeof(CommandSource), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets an explicit parameter for the command. When it is null, each target gives the parameter.
		/// </summary>
		public object Parameter
		{
			get { return this.GetValue(ParameterProperty); }
			set { this.SetValue(ParameterProperty, value); }
		}

		#endregion //Parameter

		/// <summary>
		/// Gets the command this source runs, resolved on first use by <see cref="ResolveCommand"/>.
		/// </summary>
		public ICommand Command
		{
			get
			{
				if (_command == null)
				{
					_command = this.ResolveCommand();
					if (_command != null)
					{
						_command.CanExecuteChanged += this.Command_CanExecuteChanged;
					}
				}

				return _command;
			}
		}

		/// <summary>
		/// Gets or sets whether the command has done its work, so that no further target is tried.
		/// </summary>
		public bool Handled
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the parameter the command was last asked with: <see cref="Parameter"/> when it is set, otherwise the target's.
		/// </summary>
		public object ParameterResolved
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the element this source is attached to.
		/// </summary>
		public DependencyObject SourceElement
		{
			get;
			private set;
		}

		#endregion //Properties

		#region Methods

		#region Protected

		/// <summary>
		/// Returns the command this source runs.
		/// </summary>
		/// <returns>An <see cref="ICommand"/>, usually a <see cref="CommandBase"/>, or null.</returns>
		protected abstract ICommand ResolveCommand();

		/// <summary>
		/// Called when the source element is loaded: asks the command again whether it can run.
		/// </summary>
		protected virtual void OnSourceElementLoaded()
		{
			this.RefreshCanExecute();
		}

		#endregion //Protected

		#region Internal

		/// <summary>
		/// Attaches the source to an element: the command runs when the element raises <see cref="EventName"/>.
		/// </summary>
		internal void Attach(DependencyObject element)
		{
			if (this.SourceElement != null)
			{
				this.Detach();
			}

			this.SourceElement = element;
			this.HookEvent();
			CommandSourceManager.RegisterCommandSource(this);

			FrameworkElement fe = element as FrameworkElement;
			if (fe != null)
			{
				fe.Loaded += this.SourceElement_Loaded;
			}
		}

		/// <summary>
		/// Detaches the source from its element.
		/// </summary>
		internal void Detach()
		{
			if (this.SourceElement == null)
			{
				return;
			}

			this.UnhookEvent();
			CommandSourceManager.UnregisterCommandSource(this);

			FrameworkElement fe = this.SourceElement as FrameworkElement;
			if (fe != null)
			{
				fe.Loaded -= this.SourceElement_Loaded;
			}

			this.SourceElement = null;
		}

		/// <summary>
		/// Resolves the command and runs it against the targets that support it.
		/// </summary>
		internal void Invoke()
		{
			ICommand command = this.Command;
			if (command == null)
			{
				return;
			}

			CommandBase commandBase = command as CommandBase;
			if (commandBase != null)
			{
				commandBase.CommandSource = this;
			}

			this.Handled = false;
			bool targetFound = false;
			foreach (ICommandTarget target in this.ResolveTargets(command))
			{
				targetFound = true;
				this.ExecuteCommand(command, target.GetParameter(this));
				if (this.Handled)
				{
					return;
				}
			}

			if (!targetFound)
			{
				this.ExecuteCommand(command, this.Parameter);
			}
		}

		/// <summary>
		/// Asks the command again whether it can run, and enables or disables the source element by the answer.
		/// </summary>
		internal void RefreshCanExecute()
		{
			UIElement element = this.SourceElement as UIElement;
			ICommand command = this.Command;
			if (element == null || command == null)
			{
				return;
			}

			CommandBase commandBase = command as CommandBase;
			if (commandBase != null)
			{
				commandBase.CommandSource = this;
			}

			object parameter = this.Parameter;
			if (parameter == null)
			{
				foreach (ICommandTarget target in this.ResolveTargets(command))
				{
					parameter = target.GetParameter(this);
					break;
				}
			}

			this.ParameterResolved = parameter;
			element.IsEnabled = command.CanExecute(parameter);
		}

		#endregion //Internal

		#region Private

		private void ExecuteCommand(ICommand command, object parameter)
		{
			this.ParameterResolved = this.Parameter ?? parameter;
			if (command.CanExecute(this.ParameterResolved))
			{
				command.Execute(parameter);
			}
		}

		/// <summary>
		/// The element and its ancestors that are command targets, nearest first, then the registered targets.
		/// </summary>
		private IEnumerable<ICommandTarget> ResolveTargets(ICommand command)
		{
			List<ICommandTarget> targets = new List<ICommandTarget>();

			DependencyObject current = this.SourceElement;
			while (current != null)
			{
				ICommandTarget target = current as ICommandTarget;
				if (target != null && target.SupportsCommand(command))
				{
					targets.Add(target);
				}

				// With no visual parent the logical one is taken. A popup's child goes on to its popup, which is in the tree
				// of the element that holds it, since the child's visual parents end at the popup's own root.
				FrameworkElement fe = current as FrameworkElement;
				DependencyObject parent = current is Visual ? VisualTreeHelper.GetParent(current) : null;
				if (parent == null || (fe != null && fe.Parent is Popup))
				{
					parent = fe != null ? fe.Parent : null;
				}

				current = parent;
			}

			foreach (ICommandTarget target in CommandSourceManager.CommandTargets)
			{
				if (!targets.Contains(target) && target.SupportsCommand(command))
				{
					targets.Add(target);
				}
			}

			return targets;
		}

		private void HookEvent()
		{
			string eventName = string.IsNullOrEmpty(this.EventName) ? DefaultEventName : this.EventName;
			EventInfo evt = this.SourceElement.GetType().GetEvent(eventName);
			if (evt != null && evt.EventHandlerType != null)
			{
				MethodInfo method = typeof(CommandSource).GetMethod("SourceElement_EventRaised", BindingFlags.NonPublic | BindingFlags.Instance);
				_hookedHandler = Delegate.CreateDelegate(evt.EventHandlerType, this, method);
				_hookedEvent = evt;
				evt.AddEventHandler(this.SourceElement, _hookedHandler);
			}
		}

		private void UnhookEvent()
		{
			if (_hookedEvent != null)
			{
				_hookedEvent.RemoveEventHandler(this.SourceElement, _hookedHandler);
				_hookedEvent = null;
				_hookedHandler = null;
			}
		}

		private void SourceElement_EventRaised(object sender, EventArgs e)
		{
			this.Invoke();
		}

		private void SourceElement_Loaded(object sender, RoutedEventArgs e)
		{
			this.OnSourceElementLoaded();
		}

		private void Command_CanExecuteChanged(object sender, EventArgs e)
		{
			this.RefreshCanExecute();
		}

		#endregion //Private

		#endregion //Methods
	}
}
