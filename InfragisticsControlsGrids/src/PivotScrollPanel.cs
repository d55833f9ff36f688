using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Provides base class for all panels that manage its own scroll state.
    /// </summary>
    public abstract class PivotScrollPanel : PivotPanelBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the<see cref="PivotScrollPanel"/> class.
        /// </summary>
        protected PivotScrollPanel()
        {
        }
        #endregion // Constructor

        #region Properties
        #region Internal Properties
        #region Grid
        /// <summary>
        /// Gets or sets the grid.
        /// </summary>
        /// <value>The grid.</value>
        internal override XamPivotGrid Grid
        {
            get
            {
                return base.Grid;
            }
            set
            {
                // The grid also serves as this panel's scroll info, so setting Grid always
                // replaces ScrollInfo as well.
                base.Grid = value;
                this.ScrollInfo = value;
            }
        }
        #endregion // Grid

        #region IsReverseRowsMeasure
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reverse rows measure.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is reverse rows measure; otherwise, <c>false</c>.
        /// </value>
        internal bool IsReverseRowsMeasure
        {
            // Reverse-measure state lives on the grid's GridPanel and is shared by every panel;
            // reading it needs Grid to be set.
            get { return this.Grid.GridPanel.IsReverseRowsMeasure; }
            set { this.Grid.GridPanel.IsReverseRowsMeasure = value; }
        }
        #endregion // IsReverseRowsMeasure
        #region ReverseRowStartIndex
        /// <summary>
        /// Gets or sets the reverse row start index.
        /// </summary>
        /// <value>The reverse row start index.</value>
        internal int ReverseRowStartIndex
        {
            get { return this.Grid.GridPanel.ReverseRowStartIndex; }
            set { this.Grid.GridPanel.ReverseRowStartIndex = value; }
        }
        #endregion // ReverseRowStartIndex

        #region IsReverseCellsMeasure
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reverse cells measure.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is reverse cells measure; otherwise, <c>false</c>.
        /// </value>
        internal bool IsReverseCellsMeasure
        {
            get { return this.Grid.GridPanel.IsReverseCellMeasure; }
            set { this.Grid.GridPanel.IsReverseCellMeasure = value; }
        }
        #endregion // IsReverseCellsMeasure
        #region ReverseCellStartIndex
        /// <summary>
        /// Gets or sets the reverse cell start index.
        /// </summary>
        /// <value>The reverse cell start index.</value>
        internal int ReverseCellStartIndex
        {
            get { return this.Grid.GridPanel.ReverseCellStartIndex; }
            set { this.Grid.GridPanel.ReverseCellStartIndex = value; }
        }
        #endregion // ReverseCellStartIndex
        #endregion // Internal Properties
        #region Protected Properties
        #region GridLayout
        /// <summary>
        /// Gets the grid layout.
        /// </summary>
        /// <value>The grid layout.</value>
        internal PivotGridLayout GridLayout
        {
            get { return this.Grid.GridLayout; }
        }
        #endregion // GridLayout

        #region ScrollInfo
        /// <summary>
        /// Gets the scroll info.
        /// </summary>
        /// <value>The scroll info.</value>
        protected IPivotScrollInfo ScrollInfo { get; private set; }
        #endregion ScrollInfo
        #endregion // Protected Properties
        #endregion // Properties
    }
}
