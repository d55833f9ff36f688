using System;
using System.ComponentModel;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents the view model of a pivot layout: the rows, columns, filters and measures areas over
    /// a cube, and the result of the query they make.
    /// </summary>
    public interface IOlapViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a new result is available, or when building one failed or was cancelled.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> ResultChanged;

        /// <summary>
        /// Gets the items on the rows.
        /// </summary>
        AreaItemsCollection Rows { get; }

        /// <summary>
        /// Gets the items on the columns.
        /// </summary>
        AreaItemsCollection Columns { get; }

        /// <summary>
        /// Gets the items that filter the result.
        /// </summary>
        AreaItemsCollection Filters { get; }

        /// <summary>
        /// Gets the measures.
        /// </summary>
        AreaItemsCollection Measures { get; }

        /// <summary>
        /// Gets or sets a value indicating whether layout changes wait for an explicit refresh.
        /// </summary>
        bool DeferredLayoutUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether changes pushed into the view model are ignored.
        /// </summary>
        bool ChangesSuppressed { get; set; }

        /// <summary>
        /// Gets the result of the last query.
        /// </summary>
        IResult Result { get; }

        /// <summary>
        /// Gets the axis that shows the measures when there are two or more.
        /// </summary>
        MeasureListLocation MeasureListLocation { get; }

        /// <summary>
        /// Loads the databases and cubes of the server.
        /// </summary>
        void LoadSchemaAsync();

        /// <summary>
        /// Runs the query of the current layout again.
        /// </summary>
        void RefreshGrid();

        /// <summary>
        /// Swaps the rows and the columns.
        /// </summary>
        void PivotGrid();

        /// <summary>
        /// Expands or collapses a member shown on the rows or columns.
        /// </summary>
        /// <param name="axisMember">The member.</param>
        void SwitchAxisMember(IMember axisMember);

        /// <summary>
        /// Creates the view model that puts a hierarchy into an area.
        /// </summary>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <returns>The filter view model.</returns>
        IFilterViewModel CreateFilterViewModel(IHierarchy hierarchy);

        /// <summary>
        /// Creates the view model that puts a measure into the measures area.
        /// </summary>
        /// <param name="measure">The measure.</param>
        /// <returns>The measure view model.</returns>
        IMeasureViewModel CreateMeasureViewModel(IMeasure measure);
    }
}
