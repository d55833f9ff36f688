using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents the items of one area of a layout: rows, columns, filters or measures. A range
    /// operation raises one Reset notification for the whole batch.
    /// </summary>
    public class AreaItemsCollection : ObservableCollection<IAreaItemViewModel>
    {
        #region Fields

        private bool _isRangeChanging;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the items the area starts with, as set in markup, e.g.
        /// "[Product].[Product]{[Product].[Product].&amp;[Bikes]},[Store].[Store]" for hierarchies with
        /// optional pre-selected members, or "[Measures].[Amount],[Measures].[Quantity]" for measures.
        /// The data source turns it into items once the cube's metadata is loaded.
        /// </summary>
        public string InitialValue { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds items to the end of the area.
        /// </summary>
        /// <param name="items">The items to add.</param>
        public void AddRange(IEnumerable<IAreaItemViewModel> items)
        {
            InsertRange(Count, items);
        }

        /// <summary>
        /// Inserts items at a position of the area; a position past the end appends them.
        /// </summary>
        /// <param name="index">The position of the first inserted item.</param>
        /// <param name="items">The items to insert.</param>
        public void InsertRange(int index, IEnumerable<IAreaItemViewModel> items)
        {
            var list = items.ToList();
            ChangeRange(() =>
            {
                int position = System.Math.Min(System.Math.Max(index, 0), Count);
                foreach (var item in list)
                {
                    InsertItem(position++, item);
                }
            });
        }

        /// <summary>
        /// Removes items from the area; items it does not hold are skipped.
        /// </summary>
        /// <param name="items">The items to remove.</param>
        public void RemoveRange(IEnumerable<IAreaItemViewModel> items)
        {
            var list = items.ToList();
            ChangeRange(() =>
            {
                foreach (var item in list)
                {
                    int position = IndexOf(item);
                    if (position >= 0)
                    {
                        RemoveItem(position);
                    }
                }
            });
        }

        /// <summary>
        /// Moves items of the area to a new position, keeping their order. The position counts the
        /// items as they stand before the move.
        /// </summary>
        /// <param name="items">The items to move.</param>
        /// <param name="index">The position the items are moved to.</param>
        public void SwapItems(IEnumerable<IAreaItemViewModel> items, int index)
        {
            var list = items.Where(Contains).ToList();
            ChangeRange(() =>
            {
                int position = index;
                foreach (var item in list)
                {
                    int oldIndex = IndexOf(item);
                    if (oldIndex < index)
                    {
                        position--;
                    }

                    RemoveItem(oldIndex);
                }

                position = System.Math.Min(System.Math.Max(position, 0), Count);
                foreach (var item in list)
                {
                    InsertItem(position++, item);
                }
            });
        }

        /// <summary>
        /// Raises the CollectionChanged event, except for the single changes inside a range operation.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_isRangeChanging)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event, except for the single changes inside a range operation.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!_isRangeChanging)
            {
                base.OnPropertyChanged(e);
            }
        }

        #endregion Methods

        #region Implementation Details

        private void ChangeRange(System.Action change)
        {
            CheckReentrancy();
            _isRangeChanging = true;
            try
            {
                change();
            }
            finally
            {
                _isRangeChanging = false;
            }

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion Implementation Details
    }
}
