using System.Linq;
using System.Windows;
using Infragistics.Olap.Data;
using System.Windows.Controls;
using Infragistics;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// An element from a <see cref="XamPivotGrid"/> that contains one cell from the <see cref="XamPivotGrid"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body"><b>For more information:</b> Look over the 
	/// <see href="gridlightweight.html">presenters and containers</see> topic and the 
	/// <see href="designerandfunctionality.html">embracing designer functionality</see> topic.</para>
	/// </remarks>
	public class PivotCellControl : PivotCellBaseControl
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PivotCellControl"/> class.
		/// </summary>
		public PivotCellControl()
		{
			this.DefaultStyleKey = typeof(PivotCellControl);
		}   
		#endregion //Constructor

		#region Base Class Overrides

		#region ShowResizingArrow

		/// <summary>
		/// Specifies whether the resizing arrow should be shown or not
		/// </summary>
		protected override bool ShowResizingArrow
		{
			get
			{
				return this.ColumnResizingSettings.AllowCellAreaResizing; 
			}
		}
		#endregion //ShowResizingArrow

		#region AttachContent
		/// <summary>
		/// Called when a new Cell has been attached to this PresenterBase
		/// </summary>
		protected override void AttachContent()
		{
			base.AttachContent();

			// Notify associated cell that CLR Notification relies on that.
			((PivotCell)this.Cell).RaiseCellControlAttachedEvent();
			
		}
		#endregion //AttachContent
		#endregion //Base Class Overrides
	}
}
