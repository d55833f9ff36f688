using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Shows one field of a <see cref="FieldsDropAreaControl"/>; its content is the field's area
    /// item view model.
    /// </summary>
    public class FieldItemControl : ContentControl, ICommandTarget
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldItemControl"/> class.
        /// </summary>
        public FieldItemControl()
        {
            this.DefaultStyleKey = typeof(FieldItemControl);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the drop area that shows this field.
        /// </summary>
        public FieldsDropAreaControl Owner
        {
            get;
            internal set;
        }

        #endregion

        #region ICommandTarget Members

        /// <summary>
        /// The field takes the command that removes it from its area.
        /// </summary>
        bool ICommandTarget.SupportsCommand(ICommand command)
        {
            return command is RemoveFilterCellCommand;
        }

        /// <summary>
        /// The command receives this control, whose content and owner tell which item to remove
        /// from which area.
        /// </summary>
        object ICommandTarget.GetParameter(CommandSource source)
        {
            return this;
        }

        #endregion
    }
}
