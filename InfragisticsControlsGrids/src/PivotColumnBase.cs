using System;
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Base column class for pivot data columns and the header columns of the row headers panel.
    /// </summary>
    public abstract class PivotColumnBase : INotifyPropertyChanged
    {
        #region Members

        private double _columnWidth;
        private double _autoColumnWidth;
        private double _maxColumnWidthFromDataCell;
        private double _minColumnWidth;

        #endregion

        #region Constructor

        /// <summary>
        /// A new column has no width; the panels size it from its header and data cells until a
        /// width is set by the user or by code.
        /// </summary>
        protected PivotColumnBase(PivotGridLayout gridLayout)
        {
            this.GridLayout = gridLayout;
            this.IsColumnWidthSetFrom = false;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// local PivotGridLayout reference
        /// </summary>
        public PivotGridLayout GridLayout
        {
            get;
            private set;
        }

        /// <summary>
        /// Width of the column.
        /// </summary>
        public double ColumnWidth
        {
            // A width set by the user or by code is used as it is; otherwise the column is as wide
            // as the wider of its header cells and its widest data cell.
            get
            {
                if (this.IsColumnWidthSetFrom)
                {
                    return this._columnWidth;
                }

                return Math.Max(this._columnWidth, this._maxColumnWidthFromDataCell);
            }

            // Negative values are ignored. A width assigned while the column is not user-sized is
            // its content width, which is kept for auto-sizing.
            set
            {
                if (value < 0)
                {
                    return;
                }

                if (!this.IsColumnWidthSetFrom)
                {
                    this._autoColumnWidth = value;
                }

                if (this._columnWidth != value)
                {
                    this._columnWidth = value;

                    this.OnPropertyChanged("ColumnWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the width was set by the user or by code, so the panels no longer
        /// size the column from its content.
        /// </summary>
        public bool IsColumnWidthSetFrom
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the width that fits the column's content: the wider of the width its header cells
        /// last asked for and its widest data cell.
        /// </summary>
        public double AutoColumnWidth
        {
            get { return Math.Max(this._autoColumnWidth, this._maxColumnWidthFromDataCell); }
        }

        /// <summary>
        /// Gets or sets the width of the widest data cell measured in this column.
        /// </summary>
        public double MaxColumnWidthFromDataCell
        {
            get
            {
                return this._maxColumnWidthFromDataCell;
            }

            // Raises ColumnWidth when the new value changes the width the column is shown with.
            set
            {
                if (this._maxColumnWidthFromDataCell != value)
                {
                    double oldWidth = this.ColumnWidth;

                    this._maxColumnWidthFromDataCell = value;

                    if (oldWidth != this.ColumnWidth)
                    {
                        this.OnPropertyChanged("ColumnWidth");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the smallest width the user can resize this column to. The larger of this
        /// value and <see cref="PivotColumnResizingSettings.MinColumnWidth"/> applies.
        /// </summary>
        public double MinColumnWidth
        {
            get
            {
                return this._minColumnWidth;
            }
            set
            {
                // Negative values are ignored and the previous minimum is kept.
                if (value < 0)
                {
                    return;
                }

                this._minColumnWidth = value;
            }
        }

        /// <summary>
        /// Gets whether the user can resize the column, which the grid's column resizing settings
        /// allow unless resizing is disabled.
        /// </summary>
        public virtual bool IsResizable
        {
            get { return this.GridLayout.Grid.ColumnResizingSettings.AllowColumnResizing != PivotColumnResizingType.Disabled; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property of the column has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the given property.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
