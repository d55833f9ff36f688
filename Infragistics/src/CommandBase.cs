using System;
using System.Windows.Input;

namespace Infragistics
{
	/// <summary>
	/// Base class for the commands that a <see cref="CommandSource"/> resolves and runs against its targets.
	/// </summary>
	/// <remarks>
	/// <para class="body">The source sets <see cref="CommandSource"/> before it asks <see cref="CanExecute"/> and calls <see cref="Execute"/>.
	/// A command that has done its work sets <see cref="Infragistics.CommandSource.Handled"/>, so the source looks for no further target.</para>
	/// </remarks>
	public abstract class CommandBase : ICommand
	{
		#region Properties

		/// <summary>
		/// Gets the <see cref="Infragistics.CommandSource"/> that is running this command.
		/// </summary>
		public CommandSource CommandSource
		{
			get;
			internal set;
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns whether the command can run with the given parameter.
		/// </summary>
		/// <param name="parameter">The parameter resolved by the command source.</param>
		/// <returns>True if the command can run.</returns>
		public abstract bool CanExecute(object parameter);

		/// <summary>
		/// Runs the command. Derived commands do their work first and call this last: running a command can change
		/// whether it can run again, so the sources are told to ask <see cref="CanExecute"/> once more.
		/// </summary>
		/// <param name="parameter">The parameter resolved by the command source.</param>
		public virtual void Execute(object parameter)
		{
			this.OnCanExecuteChanged();
		}

		/// <summary>
		/// Raises the <see cref="CanExecuteChanged"/> event.
		/// </summary>
		protected virtual void OnCanExecuteChanged()
		{
			EventHandler handler = this.CanExecuteChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion //Methods

		#region Events

		/// <summary>
		/// Occurs when the result of <see cref="CanExecute"/> may have changed.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		#endregion //Events
	}
}
