using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Primitives;
using Infragistics.Olap;
using Infragistics.Controls.Menus.Primitives;
using Infragistics.Olap.Data;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents base class for a XamPivotGrid cell. Cell are placed inside a pivot grid row.
    /// </summary>
    /// <seealso cref="PivotGridRow" />
    public abstract class PivotGridCellBase : RecyclingContainer<PivotGridCellControlBase>, IPivotSelectableItem
    {
        #region Members

        private PivotGridCellControlBase _control;
        private Style _style;

        #endregion //Member

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotGridCellBase"/> class.
        /// </summary>
        protected PivotGridCellBase()
        {
        }
        #endregion //Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets a reference to the owning grid.
        /// </summary>
        public XamPivotGrid Grid { get; set; }
        /// <summary>
        /// Gets the actual value for the cell.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Gets or sets the cell control instance.
        /// </summary>
        public PivotGridCellControlBase Control
        {
            get { return _control; }
            protected internal set { _control = value; }
        }
        /// <summary>
        /// Gets or sets whether the item is currently selected.
        /// </summary>
        /// <value><b>True</b> if it is currently selected, otherwise <b>false</b>.</value>
        public virtual bool IsSelected { get { return false; } set { } }
        /// <summary>
        /// Gets or sets the style for the cell
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
            set
            {
                // Change detection compares references, so assigning an equal but distinct Style
                // still counts as a change.
                if (_style != value)
                {
                    _style = value;
                    if (Control != null)
                    {
                        // Goes through ResolveStyle, so derived cells may apply a different style
                        // from the one just stored.
                        var style = this.ResolveStyle;
                        if (Control.Style != style)
                        {
                            // The state is refreshed before the style is swapped; unlike
                            // ApplyStyle, a null resolved style is still assigned here.
                            EnsureCurrentState();
                            Control.Style = style;
                        }
                    }
                }
            }
        }
        #endregion //Public Properties

        #region Protected/Internal Properties
        /// <summary>
        /// Throws if Grid is not set yet.
        /// </summary>
        internal protected PivotGridLayout GridLayout { get { return Grid.GridLayout; } }
        #endregion //Internal Properties

        #region Methods

        #region Protected/Internal Methods

        /// <summary>
        /// Called when an element has been attached.
        /// </summary>
        /// <param name="element">Element that has been attached</param>
        /// <remarks>
        /// <p class="body">Since this container class is intended to be used in lists, as a rule of thumb the UI element itself should be created in the constructor
        /// and this method should only be used attach/detach listeners and storing the element reference.</p>
        /// </remarks>
        protected override void OnElementAttached(PivotGridCellControlBase element)
        {
            if (element != null)
            {
                // manage the element reference
                _control = element;
                // The style is applied before OnAttached, so the element already has its template
                // style when attach logic runs.
                this.ApplyStyle();

                // Notify derived clsses that the element is being attached
                element.OnAttached(this);
            }
        }

        /// <summary>
        /// Called when an element has been freed up for reuse.
        /// </summary>
        /// <param name="element">Element that has been released</param>
        /// <remarks>
        /// <p class="body">Since this container class is intended to be used in lists, as a rule of thumb the UI element itself should be created in the constructor
        /// and this method should only be used attach/detach listeners and storing the element reference.</p>
        /// </remarks>
        protected override void OnElementReleased(PivotGridCellControlBase element)
        {
            if (element != null)
            {
                // manage the element reference
                _control = null;

                // Notify derived clsses that the element is being released
                element.OnReleased(this);
            }
        }

        /// <summary>
        /// Determine whether the data item is selected.
        /// </summary>
        /// <param name="isSelected"><b>True</b> if the data item is selected. Otherwise <b>False</b></param>
        protected internal virtual void SetSelected(bool isSelected) { }

        /// <summary>
		/// Called when the PivotGridCell is clicked while left mouse button is down.
        /// </summary>
        /// <param name="e">Instance of <see cref="System.Windows.Input.MouseEventArgs"/> containing information about event.</param>
        protected internal virtual PivotDragSelectType OnCellMouseDown(MouseEventArgs e)
        {
            // By default cells start no drag selection.
            return PivotDragSelectType.None;
        }

        /// <summary>
        /// Called when the PivotGridCell is clicked while left mouse button is pressed and released afterwards.
        /// </summary>
        protected internal virtual void OnCellClick()
        {
            
        }

		/// <summary>
		/// Called when the PivotGridCell is double clicked.
		/// </summary>
		protected internal virtual void OnCellDoubleClick()
		{

		}

		/// <summary>
		/// Called when the PivotGridCell mouse move.
		/// </summary>
		/// <param name="e">Instance of <see cref="System.Windows.Input.MouseEventArgs"/> containing information about event.</param>
		protected internal virtual void OnCellMouseMove(MouseEventArgs e)
		{
            
		}

        /// <summary>
        /// Called when the PivotGridCell drag.
        /// </summary>
        /// <param name="type">Type <see cref="PivotDragSelectType"/> enum value which specifies whether drag starts from existing items.
        /// Drag could start from existing dimension or measure.</param>
        protected internal virtual void OnCellDragging(PivotDragSelectType type)
        {
            
        }

        /// <summary>
        /// Sets up the state of a cell, after its style has been set.
        /// </summary>
        protected internal virtual void EnsureCurrentState()
        {
            if (Control == null)
            {
                return;
            }
            // Throws if Grid is null while a control is attached.
            if (this == this.Grid.ActiveCell)
            {
                // The states are set without transitions so recycled controls show the correct
                // state at once.
                Control.GoToState("Active", false);
            }
            else
            {
                // We should ensure that a normal state is still applied now that we can change the appearance of the active cell
                Control.GoToState("InActive", false);
            }
        }

        /// <summary>
        /// Handles key presses
        /// </summary>
        /// <param name="key">The keyboard key being operated.</param>
        /// <param name="platformKey">The platform key code.</param>
        /// <returns>True if the key press is handled</returns>
        protected internal virtual bool HandleKeyDown(Key key, int platformKey)
        {
            return false;
        }

        /// <summary>
        /// Header cells override this to return their Member.
        /// </summary>
        internal virtual object ResolveData()
        {
            //  In case of ItemType cell Data will be DataCell.
            //  For all other cells - Identifier which indentifies what the column/row
            //  represents on this cell.
            return this.Data;
        }

        #endregion //Protected/Internal Methods

        #endregion //Methods

        #region PivotGridCellMethods
        /// <summary>
        /// Applies the Style - don't override
        /// </summary>
        /// <remarks>
        /// This method is called when an element is attached to the cell.
        /// </remarks>
        protected internal void ApplyStyle()
        {
            if (this.Control != null)
            {
                var style = this.ResolveStyle;
                // A null resolved style leaves whatever style the recycled control already has.
                if (style == null) return;
                if (this.Control.Style != style)
                {
                    EnsureCurrentState();
                    this.Control.Style = style;
                }
            }
        }

        internal protected virtual string NormalState
        {
            get
            {
                return "Normal";
            }
        }
        internal protected virtual string MouseOverState
        {
            get
            {
                return "MouseOver";
            }
        }
        #endregion

        #region PivotGridCellProperties

        /// <summary>
        /// Returns the Style
        /// </summary>
        /// <seealso cref="PivotGridDataCell.Style"/>
        protected virtual Style ResolveStyle
        {
            get { return this.Style; }
        }


        #endregion PivotGridCellProperties

        #region IPivotSelectableItem explicit implementation
        /// <summary>
        /// Explicit members route through the virtual members so overrides in derived cells still
        /// apply.
        /// </summary>
        bool IPivotSelectableItem.IsSelected
        {
            get { return this.IsSelected; }
            set { this.IsSelected = value; }
        }
        void IPivotSelectableItem.SetSelected(bool isSelected)
        {
            this.SetSelected(isSelected);
        }
        #endregion IPivotSelectableItem explicit implementation
    }
}
