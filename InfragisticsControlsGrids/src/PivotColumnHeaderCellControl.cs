using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Represents an element that hosts the <see cref="PivotColumnHeaderCell"/>.
	/// </summary>
	[TemplatePart(Name = "SortToggle", Type = typeof(ToggleButton))]
	public class PivotColumnHeaderCellControl : PivotHeaderCellControl
	{
		#region Members

		/// <summary>
		/// Name of the state in which the header is in when the grid is sorted in an ascending order.
		/// </summary>
		internal const string SortedAscendingState = "Ascending";

		/// <summary>
		/// Name of the state in which the header is in when the grid is sorted in a descending order.
		/// </summary>
		internal const string SortedDescendingState = "Descending";

		/// <summary>
		///  Name of the state in which the grid header is not sorted.
		/// </summary>
		internal const string NotSorted = "NotSorted";

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of a <see cref="PivotColumnHeaderCellControl"/> class.
		/// </summary>
		public PivotColumnHeaderCellControl()
		{
			this.DefaultStyleKey = typeof(PivotColumnHeaderCellControl);
		}		

		#endregion

		#region Public Properties

		internal System.Windows.Controls.Primitives.ToggleButton SortToggle
		{
			get;
			private set;
		}
		#endregion

		#region Public Overrides

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.SortToggle = this.GetTemplateChild("SortToggle") as System.Windows.Controls.Primitives.ToggleButton;
		}

		#endregion

		#region Protected Overrides

		/// <summary>
		/// Invoked when an unhandled <see cref="Control.MouseEnter"/> attached event reaches element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			if (this.Cell != null)
			{
				// if sorting works on this axis, then use the sorting colors
				if (this.Cell.Grid.SortingSettings.AllowSorting && ((PivotColumnHeaderCell)this.Cell).DataColumn.IsSortable)
				{
					PivotSortDirection sortDirection = ((PivotDataColumn)(this.Cell as PivotColumnHeaderCell).Column).IsSorted;

					if (this.SortToggle != null)
					{
						// Sorting from the header is disabled while measures are placed on rows.
						this.SortToggle.IsEnabled = (this.Cell.Grid.DataSource.MeasureListLocation != Infragistics.Olap.MeasureListLocation.OnRows);

						switch (sortDirection)
						{
							// The three-state toggle encodes sorting as false for ascending, true
							// for descending and null for unsorted.
							case PivotSortDirection.Ascending:
								this.SortToggle.IsChecked = false;
								break;
							case PivotSortDirection.Descending:
								this.SortToggle.IsChecked = true;
								break;
							default:
								this.SortToggle.IsChecked = null;
								break;
						}
					}
					// While the resize cursor is active, the resize visual state is left in place.
					if (!this.AllowUserResizing)
					{
						this.GoToState(this.Cell.MouseOverState, true);
					}
				}
				else
				{
					this.GoToState("MouseOverWithoutSort", true);
				}
			}

			// Call the base class event raising method
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.UIElement.MouseLeave"/> event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			if (this.Cell != null)
			{
				this.GoToState(this.Cell.NormalState, false);
			}

			base.OnMouseLeave(e);
		}

		protected override void OnAllowUserResizingChanged(bool oldValue, bool newValue)
		{
			if (this.Cell != null)
			{
				bool areTheHeadersSortable = (this.Cell as PivotColumnHeaderCell).DataColumn.IsSortable;

				// if sorting works on this axis, then use the sorting colors
				if (!this.Cell.Grid.SortingSettings.AllowSorting || !areTheHeadersSortable)
				{
					this.GoToState("MouseOverWithoutSort", true);
				}
				else
				{
					// MouseOverNotSort is used when the pointer is on a resize edge, so the sort
					// hover look is not shown.
					this.GoToState(newValue ? "MouseOverNotSort" : this.Cell.MouseOverState, true);
				}
			}
		}

		/// <summary>
		/// Determines whether the given command is supported by the <see cref="PivotColumnHeaderCellControl"/>
		/// </summary>
		/// <param name="command">The associated command.</param>
		/// <returns>True if the command is supported.</returns>
		protected override bool SupportsCommand(ICommand command)
		{
			return
				base.SupportsCommand(command) ||				
				command is PivotColumnCommandBase;
		}

		/// <summary>
		/// Resolves the command source from supported commands.
		/// </summary>
		/// <param name="source">The source that points to the command.</param>
		/// <returns>The command parameter.</returns>
		protected override object GetParameter(CommandSource source)
		{
			if (source.Command is PivotColumnCommandBase)
			{
				// Column commands act on the column rather than the cell.
				return ((PivotColumnHeaderCell)this.Cell).Column;
			}

			return base.GetParameter(source);
		}

		#endregion
	}
}
