using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Base class for PivotGrid Commands
    /// </summary>
    public abstract class PivotColumnCommandBase : CommandBase
    {
        #region Methods
        
        /// <summary>
        /// When overridden, returns whether this command can be executed.
        /// </summary>
        /// <param name="parameter">Command parameter.</param>
        public override bool CanExecute(object parameter)
        {
            // Always executable; subclasses such as the sorting commands narrow this.
            return true;
        }

        /// <summary>
        /// Executes command on the specified <see cref="PivotDataColumn"/>
        /// </summary>
        protected abstract void ExecuteCommand(PivotDataColumn col);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter"><see cref="PivotDataColumn"/> object.</param>
        public override void Execute(object parameter)
        {
            // A parameter that is not a PivotDataColumn skips ExecuteCommand and leaves Handled
            // unset, but the base Execute still runs.
            PivotDataColumn column = parameter as PivotDataColumn;

            if (column != null)
            {
                ExecuteCommand(column);
                this.CommandSource.Handled = true;
            }

            base.Execute(parameter);
        }

        #endregion // Methods
    }
}
