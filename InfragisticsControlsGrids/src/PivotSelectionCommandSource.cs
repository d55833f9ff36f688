using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represent Command source binding for the <see cref="PivotSelectionCommand"/> commands.
    /// </summary>
    public class PivotSelectionCommandSource : CommandSource
    {
        #region Properties

        /// <summary>
        /// Gets or sets type of the command.
        /// </summary>
        public PivotSelectionCommand CommandType { get; set; }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Returns an instance of the <see cref="ICommand"/> that represents the logic executed by this <see cref="CommandSource"/>.
        /// </summary>
        protected override ICommand ResolveCommand()
        {
            // Only Select maps to a command; any other value gives null. A fresh command instance
            // is created on each resolve.
            PivotSelectionCommand type = this.CommandType;

            if (type == PivotSelectionCommand.Select)
            {
                return new PivotSelectHeaderCommand();
            }
            
            return null;
        }

        #endregion // Methods
    }
}
