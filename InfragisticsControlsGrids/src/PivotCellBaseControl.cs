using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Represents a base class for <see cref="PivotHeaderCellControl"/> and <see cref="PivotDataCellControl"/>.
	/// </summary>
	public abstract class PivotCellBaseControl : PivotGridCellControlBase
	{
		#region Members

		/// <summary>
		/// Width in pixels of the grip zone at each cell edge; for a cell with Right = 200, X
		/// between 195 and 200 is treated as the right edge.
		/// </summary>
		private const int ResizingThreshold = 5;
		private Collection<PivotColumnBase> _resizedColumns;
		private PivotColumnBase _resizedColumn;
		private Point _dragStartPoint;
		private double _originalWidthValue;
		private double _originalWidth;
		private double _currentWidth;
		private bool _isResizing;
		private bool _isOnLeftSide;
		private bool _allowUserResizing = false;

		#endregion members

		#region Protected Properties

		/// <summary>
		/// Gets or sets a value that indicates whether a user is able to resize columns in the PivotGrid.
		/// </summary>
		protected internal bool AllowUserResizing
		{
			get
			{
				return this._allowUserResizing;
			}
			set
			{
				// The handler runs before the field changes, so overrides see the old value in the
				// field.
				this.OnAllowUserResizingChanged(this._allowUserResizing, value);
				this._allowUserResizing = value;
			}
		}

        /// <summary>
		/// Gets or sets a value that indicates whether the user is currently resizing a column.
		/// </summary>
		/// <remarks>
		/// Use this property to indicate to other UI elements that a resize operation is
		/// currently in progress.
		/// </remarks>
		protected internal bool IsResizing
		{
			get
			{
				return this._isResizing;
			}
			set
			{
				// Without a cell there is no grid to notify, so the flag is left unchanged.
				if (this.Cell != null)
				{
					this._isResizing = value;
					this.Cell.Grid.IsColumnResizing = value;
				}
			}
		}
		
		/// <summary>
		/// Gets a value that determines whether resizing arrows should be showing when resizing columns.
		/// Control must set this value before calling <see cref="InitializeDragResize(MouseEventArgs)"/>.
		/// </summary>
		protected virtual bool ShowResizingArrow
		{
			get
			{
				return true;
			}
		}

		protected PivotColumnResizingSettings ColumnResizingSettings
		{
			get
			{
				if (this.Cell != null &&
					this.Cell.Grid != null)
				{
					return this.Cell.Grid.ColumnResizingSettings;
				}

				return null;
			}
		}

		#endregion Protected Properties

		#region Protected Methods		

		/// <summary>
		/// This method is called when the cell is released from this element.
		/// </summary>
		/// <param name="cell">Cell to detach.</param>
		protected internal override void OnReleased(PivotGridCellBase cell)
		{
			// During a drag the control must stay alive to finish it, so recycling is deferred and
			// EndDragResize performs the release.
			if (!this.IsResizing)
			{
				this.ReleaseObjectForRecycling(cell);
			}
			else
			{
				this.DelayRecycling = true;
			}
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="Control.MouseMove"/> attached event reaches element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.OnMouseMoveColumnResizing(e);
			
			// Call the base class event raising method
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="MouseLeave"/> attached event reaches element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			// The resize cursor is kept while dragging because mouse capture can carry the pointer
			// outside the cell.
			if (this.Cursor != null && !this.IsResizing)
			{
				this.Cursor = null;
			}

			// Call the base class event raising method
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="Control.MouseLeftButtonDown"/> attached event reaches element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			this.OnMouseLeftButtonDownColumnResizing(e);

			// Call the base class event raising method
			base.OnMouseLeftButtonDown(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="Control.MouseLeftButtonUp"/> attached event reaches element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			this.OnMouseLeftButtonUpColumnResizing(e);

			// Call the base class event raising method
			base.OnMouseLeftButtonUp(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="Control.KeyDown"/> attached event reaches element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (this.IsResizing)
			{
				if (e.Key == Key.Escape)
				{
					// Escape restores the original width without reporting a resize; every other
					// key is swallowed while resizing.
					this.CancelDragResize(false);
				}

				e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Takes care of the state changed after the user stopped interacting with a column header.
		/// </summary>
		/// <param name="fireEvent">Determines whether <see cref="XamPivotGrid.OnColumnResized(Collection{PivotColumnBase})"/> should be fired.</param>
		protected internal virtual void EndDragResize(bool fireEvent)
		{
			// A control that has already been released has no grid to report to or restore.
			if (this.Cell == null)
			{
				return;
			}

			XamPivotGrid xamGrid = this.Cell.Grid;
			if (fireEvent)
			{
				// The resized-columns event is raised before IsResizing is cleared, so handlers
				// still see the grid as resizing.
				xamGrid.OnColumnResized(this._resizedColumns);
			}
			this.IsResizing = false;

			xamGrid.GridPanel.ColumnResized = true;

			this._resizedColumn = null;

			if (this.ColumnResizingSettings != null &&
				this.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Indicator)
			{
				PivotDataRowsPanel dataRowsPanel = xamGrid.GridPanel.DataRowsPanel;
				Popup pivotIndicatorContainer = this.ColumnResizingSettings.IndicatorContainer;
				// The guide line popup is closed and removed from the panel so the next Indicator
				// drag can add it again.
				pivotIndicatorContainer.IsOpen = false;
				if (dataRowsPanel.Children.Contains(pivotIndicatorContainer))
				{
					dataRowsPanel.Children.Remove(pivotIndicatorContainer);
				}
			}

			this.ReleaseMouseCapture();

			// Completes a release that OnReleased deferred while the drag was running.
			if (this.DelayRecycling)
			{
				this.ReleaseObjectForRecycling(this.Cell);
				this.DelayRecycling = false;
			}

			this.Cursor = null;
			this._currentWidth = 0;

			xamGrid.InvalidateScrollPanel();
		}

		/// <summary>
		/// Determines the cursor when the left mouse button is down.
		/// </summary>
		/// <param name="e"></param>
		protected virtual bool OnMouseLeftButtonDownColumnResizing(MouseButtonEventArgs e)
		{
			// Resizing begins only when the previous mouse move placed the pointer on a resize
			// edge and initialisation succeeded.
			return this.IsResizing = this.AllowUserResizing && this.InitializeDragResize(e);
		}

		/// <summary>
		/// Determines the cursor or cancel the initiated dragging if the left mouse button is up.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMouseLeftButtonUpColumnResizing(MouseButtonEventArgs e)
		{
			if (this.ColumnResizingSettings != null)
			{
				PivotColumnResizingType columnResizingType = this.ColumnResizingSettings.AllowColumnResizing;
				bool multipleColumnResize = this.ColumnResizingSettings.AllowMultipleColumnResize;

				if (this.IsResizing)
				{
					// Any horizontal movement of the pointer since the press counts as a resize.
					bool hasResized = this._dragStartPoint.X != e.GetPosition(null).X;
					double newPivotColumnWidth = this._resizedColumn.ColumnWidth;
					// Immediate mode already applied the width to one column while moving, so it
					// only reapplies here to spread the width across a multi-column selection.
					if (columnResizingType != PivotColumnResizingType.Immediate && newPivotColumnWidth != this._originalWidthValue ||
						columnResizingType == PivotColumnResizingType.Indicator && hasResized == true ||
						columnResizingType == PivotColumnResizingType.Immediate &&
						this._resizedColumns != null && this._resizedColumns.Count > 1 &&
						multipleColumnResize == true && hasResized == true)
					{
						this.VerifyResizedColumns();
						this.ResizeColumns(this._currentWidth);
					}

					this.EndDragResize(true);
				}

				this.ReleaseMouseCapture();

				// The cursor is recomputed because the pointer may now rest on a different edge.
				this.AllowUserResizing = this.DetermineCursor(e);
			}
		}

		/// <summary>
		/// Determines the cursor when mouse is moved and handles resizing if we are resizing.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMouseMoveColumnResizing(MouseEventArgs e)
		{
			// Returns early when resizing is switched off, but only if a cell is attached.
			if (this.Cell != null &&
				(this.ColumnResizingSettings == null || this.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Disabled))
			{
				return;
			}

			if (!this.IsResizing)
			{
                this.AllowUserResizing = this.DetermineCursor(e);
			}
			else
			{
				if (this.Cell != null)
				{
					// Set the focus back to the grid
					this.Focus();

					XamPivotGrid xamGrid = this.Cell.Grid;
					Panel panel = xamGrid.GridPanel.DataRowsPanel;
					Point mousePosition = e.GetPosition(null);
					Point pivotPanelPoint = e.GetPosition(panel);
					Popup pivotIndicatorContainer = this.ColumnResizingSettings.IndicatorContainer;

					// Calculate new column width
					this._currentWidth = this._originalWidthValue + (mousePosition.X - this._dragStartPoint.X);

					if (this.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Immediate)
					{
						// Immediate mode resizes only the grabbed column while dragging; other
						// selected columns follow on mouse up.
						this.ResizeColumn(this._currentWidth, this._resizedColumn);
						this.Cell.Grid.InvalidateScrollPanel();
					}
					if (this.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Indicator)
					{
						// Redraw line at the end of column
						pivotIndicatorContainer.HorizontalOffset = pivotPanelPoint.X;
					}
				}
			}
		}

		/// <summary>
		/// Invokes the column resizing logic and determines whether we are in a state, where column resizing is allowed.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="bounds"></param>
		/// <param name="positionX"></param>
		/// <returns></returns>
		protected virtual bool DetermineCursorHelper(PivotColumnBase column, Rect bounds, double positionX)
		{
			bool isOnRightSide = column.IsResizable && positionX > (bounds.Right - ResizingThreshold) &&
				positionX < bounds.Right;

			if (isOnRightSide)
			{
				this._isOnLeftSide = false;
				return true;
			}

			// The left edge counts only for a row header in compact layout that has a parent cell,
			// since that drag resizes the parent's column.
			bool isOnLeftSide = column.IsResizable && positionX < (bounds.Left + ResizingThreshold) &&
				positionX > bounds.Left;

			XamPivotGrid xamGrid = this.Cell.Grid;
			PivotRowHeaderCell pivotRowHeaderCell = (this.Cell as PivotRowHeaderCell);

			if (isOnLeftSide &&
				pivotRowHeaderCell != null &&
				xamGrid != null &&
				xamGrid.AllowCompactLayout &&
				xamGrid.GridLayout.RowHeaderCellsProvider.GetParentCell(pivotRowHeaderCell) != null)
			{
				this._isOnLeftSide = true;
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Occurs when the <see cref="AllowUserResizing"/> property changes.
		/// </summary>
		/// <param name="oldValue">The previous <see cref="AllowUserResizing"/> value.</param>
		/// <param name="newValue">The current <see cref="AllowUserResizing"/> value.</param>
		protected virtual void OnAllowUserResizingChanged(bool oldValue, bool newValue)
		{
		}

		#endregion

		#region Internal Methods
		
		protected internal static Rect GetBoundsOfElement(FrameworkElement element, UIElement relativeElement)
		{
			// A null relative element means the root visual, the element that GetPosition(null)
			// measures against.
			GeneralTransform transform = element.TransformToVisual(relativeElement ?? Infragistics.PlatformProxy.GetRootVisual(element));
			MatrixTransform matrixTransform = transform as MatrixTransform;
			if (matrixTransform != null)
			{
				Matrix m = matrixTransform.Matrix;
				// A matrix transform's offset is already in screen space, but the size is layout
				// size and must be scaled by the zoom.
				double zoom = GetZoomFactor();
				return new Rect(m.OffsetX, m.OffsetY, zoom * element.ActualWidth, zoom * element.ActualHeight);
			}
			return transform.TransformBounds(LayoutInformation.GetLayoutSlot(element));
		}

        /// <summary>
		/// Coordinate measurements for initializing dragging.
		/// </summary>
		/// <param name="e"></param>
		protected virtual bool InitializeDragResize(MouseEventArgs e)
		{
			XamPivotGrid xamGrid = this.Cell.Grid;
			PivotDataRowsPanel panel = xamGrid.GridPanel.DataRowsPanel;
			// A left-edge grab resizes the parent row header's column instead of this cell's.
			this._resizedColumn = this._isOnLeftSide ? xamGrid.GridLayout.RowHeaderCellsProvider.GetParentCell(this.Cell as PivotHeaderCell).Column : ((PivotCellBase)this.Cell).Column;
			if (this._resizedColumn == null)
			{
				return false;
			}

			if (!this.ShowResizingArrow ||
				!this._resizedColumn.IsResizable)
			{
				return false;
			}

			this._dragStartPoint = e.GetPosition(null);
			this._originalWidthValue = this._resizedColumn.ColumnWidth;
			// _originalWidth is the value CancelDragResize restores.
			this._originalWidth = this._resizedColumn.ColumnWidth;

			this._resizedColumns = new Collection<PivotColumnBase>();

			// With multi-resize on, every selected data column follows the grabbed one, but only
			// when the grabbed column is itself selected.
			if (this.ColumnResizingSettings.AllowMultipleColumnResize)
			{
				// we resize all the selected columns if the current one is selected and m.c.r is on
				if (this._resizedColumn is PivotDataColumn &&
					xamGrid.SelectionSettings.SelectedColumns.Contains(this._resizedColumn as PivotDataColumn))
				{
					foreach (PivotDataColumn dataColumn in xamGrid.SelectionSettings.SelectedColumns)
					{
						this._resizedColumns.Add(dataColumn);
					}
				}
				else
				{
					this._resizedColumns.Add(this._resizedColumn);
				}
			}
			else
			{
				this._resizedColumns.Add(this._resizedColumn);
			}


			// We need to make sure that invoking the OnColumnResizing didn't cause the column to deselect
			if (xamGrid.OnColumnResizing(this._resizedColumns, this._originalWidthValue))
			{
				this.IsResizing = false;
				return false;
			}

			// Throws if a handler removed the grabbed column from the resized set.
			this.VerifyResizedColumns();
			this.CaptureMouse();

			if (this.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Indicator)
			{
				Popup pivotIndicatorContainer = this.ColumnResizingSettings.IndicatorContainer;

				// Place the Indicator container and place it in the visual tree to
				// ensure the correct position
				Rect bounds = GetBoundsOfElement(this, panel);
				double zoomFactor = 1;
#pragma warning disable 618
				// Get the current zoom factor.
				zoomFactor = System.Windows.Application.Current.Host.Content.ZoomFactor;
#pragma warning restore 618
				if (this._isOnLeftSide)
				{
					pivotIndicatorContainer.HorizontalOffset = bounds.Left;
				}
				else
				{
					// Bounds.Width was scaled by the zoom in GetBoundsOfElement, so dividing
					// brings it back to panel units for the right edge.
					pivotIndicatorContainer.HorizontalOffset = bounds.Left + (bounds.Width / zoomFactor);
				}

				pivotIndicatorContainer.VerticalOffset = DetermineOffsetHeight(bounds);

				if (!panel.Children.Contains(pivotIndicatorContainer))
				{
					panel.Children.Add(pivotIndicatorContainer);
				}

				// Make sure the line follows all the way down when
				// we scroll the grid down.
				this.ColumnResizingSettings.Indicator.Height = DetermineIndicatorHeight(panel, bounds);
				pivotIndicatorContainer.IsOpen = true;
			}

			return true;
		}

		/// <summary>
		/// Stop dragging procedure and set the width back to the original value.
		/// </summary>
		/// <param name="fireEvent"></param>
		protected virtual void CancelDragResize(bool fireEvent)
		{
			if (this._resizedColumn != null)
			{
				// Sets the width directly, skipping the minimum-width check, to return exactly to
				// the pre-drag value.
				this._resizedColumn.ColumnWidth = this._originalWidth;
			}
			this.EndDragResize(fireEvent);
		}

		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Private method that gets the current zoom factor.
		/// </summary>
		/// <returns></returns>
		private static double GetZoomFactor()
		{
			double result = 1d;
#pragma warning disable 618
			try
			{
				// Root visual may not be available. This is an old operation with no
				// analog available anymore. We'll have to accept it under these circumstances.
				result = System.Windows.Application.Current.Host.Content.ZoomFactor;
			}
			catch (Exception) { }
#pragma warning restore 618
			return result;
		}

		/// <summary>
		/// Attempts to resize a column to a larger or smaller size based on delta movement of mouse.
		/// </summary>
		/// <param name="width"></param>
		private void ResizeColumns(double width)
		{
			foreach (PivotColumnBase pivotColumn in this._resizedColumns)
			{
				if (pivotColumn.IsResizable)
				{
					this.ResizeColumn(width, pivotColumn);
				}
			}
		}

		private void ResizeColumn(double width, PivotColumnBase column)
		{
			width = this.ValidateColumnWidth(column, width);
			// The width is marked as user-set before it is assigned.
			column.IsColumnWidthSetFrom = true;
			column.ColumnWidth = width;
		}

		private bool DetermineCursor(MouseEventArgs e)
		{
			if (this.Cell != null)
			{
				PivotColumnBase column = ((PivotCellBase)this.Cell).Column;

				if (column != null &&
					column.IsResizable &&
					this.ShowResizingArrow &&
					this.ColumnResizingSettings.AllowColumnResizing != PivotColumnResizingType.Disabled)
				{
					Rect bounds = GetBoundsOfElement(this, null);
					Point mousePosition = e.GetPosition(null);
					double positionX = mousePosition.X;

#pragma warning disable 618
					try
					{
						// The pointer position is scaled to match the zoomed bounds; if reading
						// the zoom fails, the unscaled value is used.
						positionX *= System.Windows.Application.Current.Host.Content.ZoomFactor;

						// Root visual may not be available. This is an old operation with no
						// analog available anymore. We'll have to accept it under these circumstances.
					}
					catch (Exception) { }
#pragma warning restore 618
					if (this.DetermineCursorHelper(column, bounds, positionX))
					{
						this.Cursor = Cursors.SizeWE;
						return true;
					}
				}

				this.Cursor = null;
			}

			return false;
		}

		private double ValidateColumnWidth(PivotColumnBase column, double width)
		{
			double newColumnWidth = width;

			if (this.ColumnResizingSettings != null)
			{
				// The larger of the column's minimum and the grid-wide minimum applies; widths
				// above that are not limited.
				double minWidth = Math.Max(column.MinColumnWidth, this.ColumnResizingSettings.MinColumnWidth);
				if (width < minWidth)
				{
					return minWidth;
				}
			}

			return newColumnWidth;
		}

		private void VerifyResizedColumns()
		{
			if (this._resizedColumns == null ||
				this._resizedColumns.Count == 0 ||
				!this._resizedColumns.Contains(this._resizedColumn))
			{
				// The grabbed column has to stay among the resized columns for the whole drag.
				throw new PivotResizingColumnCannotBeRemovedException();
			}
		}

		private static double DetermineOffsetHeight(Rect bounds)
		{
			// This is the scenario where we have disabled headers.
			if (bounds.Top < 0)
			{
				return bounds.Top;
			}

			return 0;
		}

		private static double DetermineIndicatorHeight(FrameworkElement panel, Rect bounds)
		{
			Geometry layoutClip = LayoutInformation.GetLayoutClip(panel);
			// The clip, when set, gives the visible height of the panel rather than its full
			// layout slot.
			Rect panelBounds = (layoutClip == null) ? LayoutInformation.GetLayoutSlot(panel) : layoutClip.Bounds;

			// This is the scenario where we have disabled headers.
			if (bounds.Top < 0)
			{
				return panelBounds.Height - bounds.Top;
			}

			return panelBounds.Height;
		}

		#endregion Private Methods
	}
}
