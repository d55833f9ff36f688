/*
 * Event data for the pivot grid. A cancellable base carries a Cancel flag, and the other classes
 * carry the active cell, the selection collections, cell attachment and clicks, column sorting and
 * resizing, and header expansion. Getters are public, while setters are internal or protected
 * internal, so only this assembly and derived args classes fill in the values that handlers read.
 * Cancel and IsDirty are the only values a handler writes back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
    #region PivotCancellableEventArgs

    /// <summary>
    /// A base class for cancellable event args.
    /// </summary>
	public class PivotCancellableEventArgs : EventArgs
    {
        #region Constructor

        #region PivotCancellableEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotCancellableEventArgs"/> class.
        /// </summary>
		public PivotCancellableEventArgs()
        {
        }

        #endregion //PivotCancellableEventArgs()

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region Cancel

        /// <summary>
        /// Gets and sets whether the event should be cancelled.
        /// </summary>
        public bool Cancel
        {
            // Defaults to false. Every handler of one event receives the same args instance, so
            // when several handlers set Cancel, the last write is what remains.
            get;
            set;
        }

        #endregion //Cancel

        #endregion //Public Properties

        #endregion //Properties
    } 
    #endregion //PivotCancellableEventArgs

    #region PivotActiveCellChangingEventArgs

    /// <summary>
    /// A class that represents an 'ActiveCellChanging' event.
    /// </summary>
	public class PivotActiveCellChangingEventArgs : PivotCancellableEventArgs
    {
        #region Constructor

        #region PivotActiveCellChangingEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotActiveCellChangingEventArgs"/> class.
        /// </summary>
		public PivotActiveCellChangingEventArgs()
        {
        }

        #endregion //PivotActiveCellChangingEventArgs() 

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region PreviousActiveCell

        /// <summary>
        /// Gets the <see cref="PivotGridCellBase"/> instance that was previously active.
        /// </summary>
        public PivotGridCellBase PreviousActiveCell
        {
            // The protected internal setter lets the grid and derived args classes fill this in,
            // while handlers see it as read-only.
            get;
            protected internal set;
        }

        #endregion //PreviousActiveCell

        #region NewActiveCell

        /// <summary>
        /// Gets the <see cref="PivotGridCellBase"/> instance that is being set to the active cell.
        /// </summary>
        public PivotGridCellBase NewActiveCell
        {
            // Read together with PreviousActiveCell to see both ends of the change; with Cancel
            // from the base class, a handler can ask to keep the current cell.
            get;
            protected internal set;
        }

        #endregion //NewActiveCell

        #endregion //Public Properties

        #endregion //Properties
    } 
    #endregion //PivotActiveCellChangingEventArgs

    #region PivotSelectionCollectionChangedEventArgs

    /// <summary>
    /// A base event args class that can hold two collections. See <see cref="PivotCellSelectionChangedEventArgs"/> and <see cref="PivotColumnSelectionChangedEventArgs"/>.
    /// </summary>
	public class PivotSelectionCollectionChangedEventArgs<T> : EventArgs where T : System.Collections.IEnumerable
    {
        #region Constructor

        #region PivotSelectionCollectionChangedEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotSelectionCollectionChangedEventArgs&lt;T&gt;"/> class.
        /// </summary>
		public PivotSelectionCollectionChangedEventArgs()
        {
        }

        #endregion //PivotSelectionCollectionChangedEventArgs()

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region PreviouslySelectedItems

        /// <summary>
        /// Gets the collection of items that were previously selected.
        /// </summary>
        public T PreviouslySelectedItems
        {
            // T is constrained to IEnumerable, so both collections can always be iterated, and one
            // generic class serves both cell and column selection.
            get;
            protected internal set;
        }

        #endregion //PreviouslySelectedItems

        #region NewSelectedItems

        /// <summary>
        /// Gets the collection of items that are newly selected.
        /// </summary>
        public T NewSelectedItems
        {
            // Holds the selection after the change, so comparing it with PreviouslySelectedItems
            // shows what was added or dropped.
            get;
            protected internal set;
        }

        #endregion //NewSelectedItems

        #endregion //Public Properties

        #endregion //Properties
    } 
    #endregion //PivotSelectionCollectionChangedEventArgs

    #region Event Arg Classes

    #region PivotCellControlAttachedEventArgs

    /// <summary>
    /// Provides data for events that occur when a <see cref="PivotCellControl"/> has been attached to a cell.
    /// </summary>
	public class PivotCellControlAttachedEventArgs : EventArgs
    {
        #region Properties

        #region Public Properties
        /// <summary>
        /// Gets the <see cref="PivotCell"/> object associated with this cell.
        /// </summary>
        public PivotCell Cell { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="PivotCellControl"/> will be updated.
        /// </summary>
        public bool IsDirty { get; set; }
        #endregion

        #endregion
    }
    #endregion

    #region PivotCellClickedEventArgs

    /// <summary>
    /// Provides information for the CellClicked event
    /// </summary>
	public class PivotCellClickedEventArgs : EventArgs
    {
        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="PivotCell"/> that was clicked
        /// </summary>
        public PivotCell Cell { get; internal set; }

        #endregion
        #endregion
    }
    #endregion

    #region PivotColumnEventArgs

    /// <summary>
    /// A class holding event information for pivot grid column-related events.
    /// </summary>
	public class PivotColumnEventArgs : EventArgs
    {
        #region Constructor

        #region PivotColumnEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotColumnEventArgs"/> class.
        /// </summary>
		public PivotColumnEventArgs()
        {
        }

        #endregion //PivotColumnEventArgs() 

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region Column

        /// <summary>
        /// Gets the column for which the event occurred.
        /// </summary>
        public PivotDataColumn Column
        {
            // This class carries no Cancel flag, so a handler can only read the column; the
            // protected internal setter lets PivotSortedColumnEventArgs and the grid fill it in.
            get;
            protected internal set;
        }

        #endregion //Column

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion  //PivotColumnEventArgs

    #region PivotCancellableColumnEventArgs

    /// <summary>
    /// A class holding event information for pivot column-related events that can be cancelled.
    /// </summary>
	public class PivotCancellableColumnEventArgs : PivotCancellableEventArgs
    {
        #region Constructor

        #region PivotCancellableColumnEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotCancellableColumnEventArgs"/> class.
        /// </summary>
		public PivotCancellableColumnEventArgs()
        {
        }

        #endregion //PivotCancellableColumnEventArgs() 

        #endregion //Constructor
        #region Properties

        #region Public Properties

        #region Column

        /// <summary>
        /// Gets the column for which the event may be cancelled.
        /// </summary>
        public PivotDataColumn Column
        {
            // The same Column shape as PivotColumnEventArgs, but on the cancellable branch. The
            // two classes share no base besides EventArgs, so handlers cannot treat both through
            // one type.
            get;
            protected internal set;
        }

        #endregion //Column

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion  //PivotCancellableColumnEventArgs

    #region PivotCancellableAxisEventArgs

    /// <summary>
    /// A class holding event information for pivot grid axis-related events (row or column) that can be cancelled.
    /// </summary>
	public class PivotCancellableAxisEventArgs : PivotCancellableEventArgs
    {
        #region Constructor

        #region PivotCancellableAxisEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotCancellableAxisEventArgs"/> class.
        /// </summary>
		public PivotCancellableAxisEventArgs()
        {
        }

        #endregion //PivotCancellableAxisEventArgs() 

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region HeaderCell

        /// <summary>
        /// Gets the header cell that represents the expanded or collapsed member.
        /// </summary>
        public PivotHeaderCell HeaderCell
        {
            // The setter is internal rather than protected internal, so only this assembly can
            // fill in HeaderCell, and derived classes elsewhere cannot.
            get;
            internal set;
        }

        #endregion //HeaderCell

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion  //PivotCancellableAxisEventArgs

    #region PivotAxisExpansionChangedEventArgs

    /// <summary>
    /// A class holding event information for pivot grid axis-related events (row or column) that are not cancellable.
    /// </summary>
	public class PivotAxisExpansionChangedEventArgs : EventArgs
    {
        #region Constructor

        #region PivotAxisExpansionChangedEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotAxisExpansionChangedEventArgs"/> class.
        /// </summary>
		public PivotAxisExpansionChangedEventArgs()
        {
        }

        #endregion //PivotAxisExpansionChangedEventArgs() 

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region HeaderCell

        /// <summary>
        /// Gets the header cell that represents the expanded or collapsed member.
        /// </summary>
        public PivotHeaderCell HeaderCell
        {
            // The same HeaderCell as the cancellable axis args, but this class has no Cancel flag,
            // so handlers can only observe.
            get;
            internal set;
        }

        #endregion //HeaderCell

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion  //PivotAxisExpansionChangedEventArgs

    #region PivotSortingCancellableEventArgs

    /// <summary>
    /// A class holding event information for pivot grid sorting-related events that can be cancelled
    /// </summary>
	public class PivotSortingCancellableEventArgs : PivotCancellableColumnEventArgs
    {
        #region Constructor

        #region PivotSortingCancellableEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotSortingCancellableEventArgs"/> class.
        /// </summary>
		public PivotSortingCancellableEventArgs()
        {	
        }

        #endregion //PivotSortingCancellableEventArgs() 

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region PreviousSortDirection

        /// <summary>
        /// Gets the previous sort direction for the column.
        /// </summary>
        public PivotSortDirection PreviousSortDirection
        {
            // Inherits Column and Cancel from PivotCancellableColumnEventArgs, so a sorting
            // handler sees the column and both directions and can cancel the sort.
            get;
            protected internal set;
        }

        #endregion //PreviousSortDirection

        #region NewSortDirection

        /// <summary>
        /// Gets the new sort direction for the column.
        /// </summary>
        public PivotSortDirection NewSortDirection
        {
            // Compare with PreviousSortDirection to see which direction is being applied to the
            // column.
            get;
            protected internal set;
        }

        #endregion //NewSortDirection

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion  //PivotSortingCancellableEventArgs

    #region PivotSortedColumnEventArgs

    /// <summary>
    /// A class holding event information for column sorted event
    /// </summary>
	public class PivotSortedColumnEventArgs : PivotColumnEventArgs
    {
        #region Constructor

        #region PivotSortedColumnEventArgs()

        /// <summary>
        /// intializes a new instance of the <see cref="PivotSortedColumnEventArgs"/> class.
        /// </summary>
		public PivotSortedColumnEventArgs()
        {	
        }

        #endregion //PivotSortedColumnEventArgs() 

        #endregion Constructor

        #region Properties

        #region Public Properties

        #region PreviousSortDirection

        /// <summary>
        /// Gets the previous sort direction for the column.
        /// </summary>
        public PivotSortDirection PreviousSortDirection
        {
            // Only the previous direction is carried here; unlike the cancellable sorting args,
            // there is no NewSortDirection, and the setter is internal.
            get;
            internal set;
        }

        #endregion //PreviousSortDirection

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion  //PivotSortedColumnEventArgs

    #region PivotCancellableColumnResizingEventArgs

    /// <summary>
    /// Provides information for cancellable column resizing events of <see cref="XamPivotGrid"/>.
    /// </summary>
	public class PivotCancellableColumnResizingEventArgs : PivotCancellableEventArgs
    {
        #region Constructor

        #region PivotCancellableColumnResizingEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotCancellableColumnResizingEventArgs"/> class.
        /// </summary>
		public PivotCancellableColumnResizingEventArgs()
        {
        }

        #endregion //PivotCancellableColumnResizingEventArgs()

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region Column

        /// <summary>
        /// Gets the columns which are resized.
        /// </summary>
        public Collection<PivotColumnBase> Columns
        {
            // A plain Collection, so handlers get a list they can change; the resized args expose
            // a ReadOnlyCollection instead.
            get;
            internal set;
        }

        #endregion //Column

        #region Width

        /// <summary>
        /// Gets the new width of the columns which are resized.
        /// </summary>
        public double Width
        {
            // One width applies to every listed column. For example, resizing three columns to 120
            // gives three entries in Columns and a Width of 120.
            get;
            protected internal set;
        }

        #endregion //Width

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion //PivotCancellableColumnResizingEventArgs

    #region PivotColumnResizedEventArgs

    /// <summary>
    /// Provides information for the ColumnResized event.
    /// </summary>
	public class PivotColumnResizedEventArgs : EventArgs
    {
        #region Constructor

        #region PivotColumnResizedEventArgs()

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotColumnResizedEventArgs"/> class.
        /// </summary>
		public PivotColumnResizedEventArgs()
        {
        }

        #endregion //PivotColumnResizedEventArgs()

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region Columns

        /// <summary>
        /// Gets the columns which are resized.
        /// </summary>
        public ReadOnlyCollection<PivotColumnBase> Columns
        {
            // A ReadOnlyCollection lets handlers enumerate the resized columns but not add or
            // remove entries.
            get;
            internal set;
        }

        #endregion //Columns

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion //PivotColumnResizedEventArgs

    #endregion //Event Arg Classes
}
