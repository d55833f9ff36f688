namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Represents an element that hosts the <see cref="PivotRowHeaderCell"/>.
	/// </summary>
	public class PivotRowHeaderCellControl : PivotHeaderCellControl
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of a <see cref="PivotRowHeaderCellControl"/> class.
		/// </summary>
		public PivotRowHeaderCellControl()
		{
			this.DefaultStyleKey = typeof(PivotRowHeaderCellControl);
		}

		#endregion
	}
}
