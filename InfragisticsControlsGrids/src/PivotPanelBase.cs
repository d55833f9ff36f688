using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Provides base class for all <see cref="XamPivotGrid"/> panels that create and manage their own cells.
    /// </summary>
    public abstract class PivotPanelBase : Panel
    {
        #region Fields

        /// <summary>
        /// The non-released cells
        /// </summary>
        protected readonly Collection<PivotGridCellBase> NonReleasedCells;

        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PivotPanelBase"/> class.
        /// </summary>
        protected PivotPanelBase()
        {
            // Cells whose release to the recycling manager fails are held here until the next
            // arrange moves them out of view.
            this.NonReleasedCells = new Collection<PivotGridCellBase>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the grid.
        /// </summary>
        /// <value>The grid.</value>
        internal virtual XamPivotGrid Grid { get; set; }
        #endregion // Properties
        #region Methods
        #region Public Methods
        /// <summary>
        /// Releases the cells.
        /// </summary>
        public virtual void ReleaseCells()
        {
        }
        #endregion // Public Methods
        #region Internal Methods
        /// <summary>
        /// Internals the cell mouse enter.
        /// </summary>
        /// <param name="cell">The cell.</param>
        internal void InternalCellMouseEnter(PivotGridCellBase cell)
        {
            this.OnCellMouseOver(cell);
        }

        /// <summary>
        /// Internals the cell mouse leave.
        /// </summary>
        /// <param name="mouseOverCell">The mouse over cell.</param>
        internal void InternalCellMouseLeave(PivotGridCellBase mouseOverCell)
        {
            this.OnCellMouseLeave(mouseOverCell);
        }
        #endregion // Internal Methods
        #region Protected Methods

        #region ArrangeOverride
        /// <summary>
        /// Before the normal arrange, recycled and unreleased controls are parked off screen, so
        /// stale cells are never left visible at their old positions.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // move all recycled element out of view
            var recycled = RecyclingManager.Manager.GetRecentlyAvailableElements(this, false);
            foreach (var curr in recycled)
                curr.Arrange(new Rect(-1000, -1000, 0, 0));

            foreach (var cell in this.NonReleasedCells)
            {
                if (cell.Control != null)
                    cell.Control.Arrange(new Rect(-1000, -1000, 0, 0));
            }

            // Cleared after parking, so each unreleased cell is hidden only once.
            this.NonReleasedCells.Clear();

            return base.ArrangeOverride(finalSize);
        }
        #endregion // ArrangeOverride

        #region RenderCell
        /// <summary>
        /// Renders the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        protected virtual Size RenderCell(PivotGridCellBase cell, double availableWidth, double availableHeight)
        {
            if (cell == null)
                throw new ArgumentNullException("cell");

            // A cell without a control takes one from the recycling manager; a cell that already
            // has one only gets its style applied again.
            if (cell.Control == null)
            {
                RecyclingManager.Manager.AttachElement(cell, this);
                if (cell.Control == null)
                    throw new InvalidOperationException("Cannot create control for the cell.");
            }
            else
                cell.ApplyStyle();

            // Measured twice: EnsureCurrentState can change the visual state and so the size, and
            // the second measure picks that up.
            cell.Control.EnsureContent();
            cell.Control.InvalidateMeasure();
            cell.Control.Measure(new Size(availableWidth, availableHeight));
            cell.EnsureCurrentState();
            cell.Control.InvalidateMeasure();
            cell.Control.Measure(new Size(availableWidth, availableHeight));
            return cell.Control.DesiredSize;
        }
        #endregion // RenderCell

        #region ReleaseCell
        /// <summary>
        /// Releases the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        protected virtual void ReleaseCell(PivotGridCellBase cell)
        {
            // ReleaseElement returns false when the control cannot go back to the pool; such cells
            // are tracked so ArrangeOverride can hide them.
            if (RecyclingManager.Manager.ReleaseElement(cell, this) == false)
                this.NonReleasedCells.Add(cell);
        }
        #endregion // ReleaseCell

        #region OnCellMouseLeave
        /// <summary>
        /// Called when cell mouse leaves.
        /// </summary>
        /// <param name="cell">The cell.</param>
        protected virtual void OnCellMouseLeave(PivotGridCellBase cell)
        {
        }
        #endregion //OnCellMouseLeave

        #region OnCellMouseOver
        /// <summary>
        /// Called when cell mouse over.
        /// </summary>
        /// <param name="cell">The cell.</param>
        protected virtual void OnCellMouseOver(PivotGridCellBase cell)
        { }
        #endregion // OnCellMouseOver
        #endregion // Protected Methods
        #endregion // Methods
    }
}
