using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// Attaches command sources to elements: one through <c>Commanding.Command</c>, several through <c>Commanding.Commands</c>.
	/// </summary>
	public static class Commanding
	{
		#region Command

		/// <summary>
		/// Identifies the Command attached property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
			"Command", typeof(CommandSource), typeof(Commanding), new PropertyMetadata(null, CommandChanged));

		/// <summary>
		/// Gets the command source attached to the element.
		/// </summary>
		public static CommandSource GetCommand(DependencyObject obj)
		{
			return (CommandSource)obj.GetValue(CommandProperty);
		}

		/// <summary>
		/// Attaches a command source to the element.
		/// </summary>
		public static void SetCommand(DependencyObject obj, CommandSource value)
		{
			obj.SetValue(CommandProperty, value);
		}

		private static void CommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			CommandSource oldSource = e.OldValue as CommandSource;
			if (oldSource != null)
			{
				oldSource.Detach();
			}

			CommandSource newSource = e.NewValue as CommandSource;
			if (newSource != null)
			{
				newSource.Attach(obj);
			}
		}

		#endregion //Command

		#region Commands

		/// <summary>
		/// Identifies the Commands attached property.
		/// </summary>
		public static readonly DependencyProperty CommandsProperty = DependencyProperty.RegisterAttached(
			"Commands", typeof(CommandSourceCollection), typeof(Commanding), new PropertyMetadata(null, CommandsChanged));

		/// <summary>
		/// Gets the command sources attached to the element.
		/// </summary>
		public static CommandSourceCollection GetCommands(DependencyObject obj)
		{
			return (CommandSourceCollection)obj.GetValue(CommandsProperty);
		}

		/// <summary>
		/// Attaches a collection of command sources to the element.
		/// </summary>
		public static void SetCommands(DependencyObject obj, CommandSourceCollection value)
		{
			obj.SetValue(CommandsProperty, value);
		}

		private static void CommandsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			CommandSourceCollection oldSources = e.OldValue as CommandSourceCollection;
			if (oldSources != null)
			{
				oldSources.Detach();
			}

			CommandSourceCollection newSources = e.NewValue as CommandSourceCollection;
			if (newSources != null)
			{
				newSources.Attach(obj);
			}
		}

		#endregion //Commands
	}
}
