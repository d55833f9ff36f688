using System;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Base row class for pivot data rows and pivot header rows.
    /// </summary>
    public abstract class PivotRowBase : Infragistics.RecyclingContainer<PivotCellsPanel>
    {
        #region Members

        private double _heightInternal;
        private double _height;

        #endregion

        #region Constructor

        /// <summary>
        /// A height of -1 marks that no height has been set by the user; until the Height setter is
        /// used, rows report the height set through HeightInternal.
        /// </summary>
        protected internal PivotRowBase(PivotGridLayout gridLayout) : base()
        {
			this.GridLayout = gridLayout;
            this.IsHeightSetFromUser = false;
            this._height = -1;
        }

		#endregion

		#region Protected properties

		public virtual bool AllowSelection
		{
			get { return false; }
		}

		/// <summary>
		/// local PivotGridLayout reference
		/// </summary>
		public PivotGridLayout GridLayout
		{
			get;
			private set;
		}

		/// <summary>
		/// Reference to the control.
		/// </summary>
		public PivotCellsPanel Control
		{
			get;
			protected set;
		}

        /// <summary>
        /// Height of the row.
        /// </summary>
        public double Height
        {
            get
            {
                if (IsHeightSetFromUser == false)
                {
                    return this._heightInternal;
                }

                return this._height;
            }

            // Negative values are ignored. A valid new value switches the row to the user height
            // for good and asks the grid to redraw its scroll panel.
            set
            {
                if (value < 0)
                {
                    return;
                }

                if (this._height != value)
                {
                    this.IsHeightSetFromUser = true;
                   this._height = value;

                    this.OnPropertyChanged("Height");
                    this.GridLayout.Grid.InvalidateScrollPanel();
                }
            }
        }

		/// <summary>
		/// Gets if the mouse is over the row.
		/// </summary>
		public bool IsMouseOver
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets if the row is active (grid has focus, and mouse is over the row).
		/// </summary>
		public bool IsActive
		{
			get;
			protected internal set;
		}

        #endregion

		#region Internal properties

        internal bool IsHeightSetFromUser
        {
            get;
            set;
        }

        internal double HeightInternal
        {
            get
            {
                if (IsHeightSetFromUser == false)
                {
                    return this._heightInternal;
                }

                return this._height;
            }

            // The layout writes here. After the user has set a height, this value is stored but
            // not reported, since the user height wins.
            set
            {
                if (this._heightInternal != value)
                {
                    this._heightInternal = value;

                    this.OnPropertyChanged("Height");
                }
            }
        }
            
        /// <summary>
        /// Gets or sets the row index.
        /// </summary>
        internal int Index
        {
            get;
            set;
        }

		#endregion

		#region Public methods

        protected internal virtual PivotCellCollection VisibleCells
        {
            get { return null; }
        }

        protected internal virtual PivotRowHoverType ResolveRowHover
        {
            get { return PivotRowHoverType.None; }
        }

        #endregion

        #region Protected methods

        protected override PivotCellsPanel CreateInstanceOfRecyclingElement()
        {
            return new PivotCellsPanel();
        }

        #endregion
    }
}
