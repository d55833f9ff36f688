using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Collections;
using System.Windows.Threading;


namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represent ComboBox control used by the pivot grid.
    /// </summary>
    public class Dropdown : ComboBox
    {
        #region Properties

        /// <summary>
        /// Gets the string settings supplied by the nearest ancestor that implements <see cref="IPivotStringSetting"/>.
        /// </summary>
        public PivotStringSettings StringSource
        {
            get
            {
                // The search starts at the dropdown's parent, so the dropdown itself is never
                // checked, and it stops at the first ancestor that provides string settings.
                DependencyObject parent = this;
                while (parent != null)
                {
                    parent = VisualTreeHelper.GetParent(parent);
                    if (parent is IPivotStringSetting)
                    {
                        return (parent as IPivotStringSetting).StringSetting;
                    }
                }
                // Reached when no visual ancestor implements IPivotStringSetting, including while
                // the control is not yet in a visual tree.
                return null;
            }
        }
        #endregion //Properties

        #region Overrides

        /// <summary>
        /// Gives the command of the member filter's OK button the member tree as its parameter, so
        /// the grid can be refreshed only while a member is checked.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Another template may have neither part.
            Button okButton = this.GetTemplateChild("OKButton") as Button;
            CommandSource okCommand = okButton != null ? Commanding.GetCommand(okButton) : null;
            if (okCommand != null)
            {
                okCommand.Parameter = this.GetTemplateChild("MemberTree");
            }
        }

        #endregion //Overrides
    }
}
