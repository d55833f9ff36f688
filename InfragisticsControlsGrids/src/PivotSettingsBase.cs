namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Base class for the settings objects used in <see cref="XamPivotGrid"/>.
    /// </summary>
    public abstract class PivotSettingsBase : DependencyObjectNotifier
    {
        #region Members

        /// <summary>
        /// Held as a plain field rather than a dependency property; the setter below compares
        /// references so OnGridSet runs once per distinct owner.
        /// </summary>
        private XamPivotGrid _grid;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotSettingsBase"/> class.
        /// </summary>
        protected PivotSettingsBase()
        {
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the grid that owns these settings.
        /// </summary>
        protected internal XamPivotGrid Grid
        {
            get
            {
                return _grid;
            }
            set
            {
                // Reassigning the same grid is a no-op, so derived classes never see OnGridSet
                // twice for one owner; setting null after a grid does raise it.
                if (!object.ReferenceEquals(_grid, value))
                {
                    _grid = value;
                    // Raised after the field is updated, so overrides already see the new Grid.
                    this.OnGridSet();
                }
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Called when the owning grid has been set.
        /// </summary>
        protected virtual void OnGridSet()
        {
        }

        #endregion //Methods
    }
}
