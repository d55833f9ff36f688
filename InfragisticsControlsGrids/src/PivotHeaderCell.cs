using System.Windows;
using System.Windows.Media;
using Infragistics.Collections;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents a header cell, based on <see cref="PivotCellBase"/> class.
    /// </summary>
    /// <seealso cref="PivotCellBase"/>
    public abstract class PivotHeaderCell : PivotCellBase
    {
        #region Members

        private bool _isExpanded;
        private bool _isToggleVisible;

        private PivotHeaderCell _parentCell;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotHeaderCell"/> class.
        /// </summary>
        protected PivotHeaderCell()
        {

        }
        #endregion //Constructor

        #region Public Properties
        /// <summary>
        /// Gets a reference to the parent cell.
        /// </summary>
        public PivotHeaderCell ParentCell
        {
            get 
            {
                if (_parentCell != null)
                    return _parentCell;

                // The parent is resolved once and cached. A null result is not cached, so it is
                // looked up again on each access.
                _parentCell = this.AxisProvider.GetParentCell(this);
                return _parentCell;
            }
        }
        /// <summary>
        /// Gets a collection of child cells.
        /// </summary>
        public Collection<PivotHeaderCell> Children 
        { 
            get 
            { 
                // Not cached; the axis provider is asked again on every read.
                return this.AxisProvider.GetChildren(this);
            }
        }

        
        /// <summary>
        /// Gets or sets whether the cell is expanded (when multimember).
        /// </summary>

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded != value)
                {
                    // A true return from OnAxisExpansionChanging cancels the change, leaving the
                    // field and the model untouched.
                    if (!this.Grid.OnAxisExpansionChanging(this))
                    {
                        _isExpanded = value;
                        
                        Infragistics.Olap.IOlapViewModel model = this.Grid.DataSource;
                        // The data model is switched only when there is a model and a member. The
                        // property notification and the changed event fire in either case.
                        if (model != null && this.Member != null)
                            model.SwitchAxisMember(this.Member);
                        
                        this.OnPropertyChanged("IsExpanded");
                        this.Grid.OnAxisExpansionChanged(this);
                    }
                    else
                    {
                        //  If the event was canceled, we need to bring back the element
                        //  to the way it was, from the visualization standpoint.
                        if (this.Control != null && this.Control is PivotHeaderCellControl)
                            (this.Control as PivotHeaderCellControl).IsExpanded = !value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the cell's toggle should be visible
        /// </summary>
        public bool IsToggleVisible
        {
            get
            {
                return _isToggleVisible;
            }
            set
            {
                // Always raises PropertyChanged, even when the value is the same.
                _isToggleVisible = value;
                this.OnPropertyChanged("IsToggleVisible");
            }
        }
        /// <summary>
        /// Gets or sets the member the cell represents.
        /// </summary>
        public IMember Member { get; set; }
        #endregion //Public Properties

        #region Protected Properties

        /// <summary>
        /// Gets the provider of the axis the cell belongs to.
        /// </summary>
        protected abstract AxisProvider AxisProvider { get; }

        /// <summary>
        /// Gets the span of the cell along its axis.
        /// </summary>
        protected abstract int AxisSpan { get; }

        #endregion //Protected Properties

        #region Private/Internal Properties
        internal int MemberIndex { get; set; }
        internal bool IsFake { get; set; }
        #endregion //ProtectedInternalProperties

        #region Methods
        /// <summary>
        /// Returns caption of a member, or an empty string.
        /// </summary>
        /// <returns>Returns caption of a member, or an empty string.</returns>
        public override string ToString()
        {
            if (this.Member != null)
                return this.Member.Caption;
            else
                return string.Empty;
        }

        internal override object ResolveData()
        {
            return this.Member;
        }

        /// <summary>
        /// Sets the field without raising events or switching the model, for syncing state that has
        /// already changed.
        /// </summary>
        internal void SetIsExpandedSilence(bool value)
        {
            _isExpanded = value;
        }
	    /// <summary>
		/// Sets up the state of a cell, after its style has been set.
	    /// </summary>
	    protected internal override void EnsureCurrentState()
	    {
            // Base states run first, then the outline, indicator and summary groups are set here.
            base.EnsureCurrentState();
            if (Control != null)
            {
                VisualStateManager.GoToState(Control, "NormalOutline", false);
                if (IsToggleVisible)
                    VisualStateManager.GoToState(Control, "IndicatorVisible", false);
                else
                    VisualStateManager.GoToState(Control, "IndicatorCollapsed", false);

                // A cell spanning more than one position along its axis with no toggle is shown as
                // a summary total; for example an AxisSpan of 3 with the toggle hidden shows
                // SummaryTotal.
                if (this.AxisSpan > 1 && false == IsToggleVisible)
                    VisualStateManager.GoToState(Control, "SummaryTotal", false);
                else
                    VisualStateManager.GoToState(Control, "SummaryValue", false);
            } 
	    }
        #endregion //Methods

        #region Private Members

        /// <summary>
        /// Returns true if the original source of dependency object is from HeaderCell or from object that was created from callback.
        /// </summary>
        /// <param name="root">Root of the dependency object.</param>
        /// <param name="originalSource">Original source of dependency object.</param>
        /// <returns>Returns true if the original source of dependency object is from HeaderCell or from object that was created from callback.</returns>
        internal static bool IsObjectFromHeadeCell(DependencyObject root, object originalSource)
        {
            DependencyObject current = originalSource as DependencyObject;

            while (current != null)
            {
                if (object.ReferenceEquals(current, root))
                {
                    return true;
                }
               
                DependencyObject parent = VisualTreeHelper.GetParent(current);

                // When there is no visual parent, the walk falls back to the logical parent so
                // elements outside the visual tree, such as popup content, still reach the root.
                if (parent == null)
                {
                    FrameworkElement element = current as FrameworkElement;
                    if (element != null)
                    {
                        parent = element.Parent;
                    }
                }

                current = parent;  
            }
            return false;
        }

        internal static bool IsObjectAttachedSelectCommand(DependencyObject originalSource)
        {
            if (originalSource == null)
            {
                return false;
            }
            // Depth-first search of the visual descendants for any element bound to a
            // PivotSelectHeaderCommand; the start element itself is not checked.
            int count = VisualTreeHelper.GetChildrenCount(originalSource);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(originalSource, i);

                if (CheckForSelectCommand(child as FrameworkElement))
                {
                    return true;
                }
                else if (VisualTreeHelper.GetChildrenCount(child) > 0)
                {
                    bool result = IsObjectAttachedSelectCommand(child);
                    if (result)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool CheckForSelectCommand(FrameworkElement source)
        {
            if (source != null)
            {
                // Both the single attached command and the attached command collection are
                // checked.
                CommandSource command = Commanding.GetCommand(source);
                if (command != null && command.Command is PivotSelectHeaderCommand)
                {
                    return true;
                }
                CommandSourceCollection commands = Commanding.GetCommands(source);
                if (commands != null)
                {
                    foreach (CommandSource com in commands)
                    {
                        if (com.Command is PivotSelectHeaderCommand)
                            return true;
                    }
                }
            }
            return false;
        }

        #endregion // Private Members
    }
}
