/*
 * Keeps the grid's selected cells, rows and columns, with one shared base that keeps each item's
 * selected flag in step with membership. Every public change follows the same order: copy the
 * current contents into a fresh snapshot, apply the matching "Silently" operation, then, if a Grid
 * is attached, report old and new to the grid and redraw the scroll panel. Snapshots come from
 * CreateNewInstance with no Grid, so copying into them never changes flags. Shift selection keeps
 * an anchor item and a list of items added during the shift sequence. PivotSelectionSettings owns
 * the three collections and the selection modes, and a mode of None clears the matching
 * collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using Infragistics.Olap.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Collections;

namespace Infragistics.Controls.Grids
{
    public abstract class PivotSelectedCollectionBase<T> : Collections.CollectionBase<T> where T : IPivotSelectableItem
    {
        /// <summary>
        /// Each subclass forwards this to the grid handler for its item type.
        /// </summary>
        protected abstract void OnSelectionChanged(PivotSelectedCollectionBase<T> oldCollection, PivotSelectedCollectionBase<T> newCollection);


        #region PivotSelectedCollectionBase<T> Members

        /// <summary>
        /// Appends only items whose IsSelected is false and raises a single notification at the
        /// end, not one per item.
        /// </summary>
        public void AddRange(PivotSelectedCollectionBase<T> items)
        {
            // The snapshot has no Grid, so filling it leaves the items' flags alone.
            PivotSelectedCollectionBase<T> oldCollection = this.CreateNewInstance();
            oldCollection.InternalAddRangeSilently(this);

            foreach (var item in items)
            {
                if (!item.IsSelected)
                    this.InternalAddItemSilently(this.Count, item);
            }

            if (this.Grid != null)
            {
                this.OnSelectionChanged(oldCollection, this);
                this.Grid.InvalidateScrollPanel();
            }
        }

        private Collection<T> m_ShiftSelectedItems;
        /// <summary>
        /// Created on first use. It holds the items added during the current shift selection.
        /// </summary>
        protected internal Collection<T> ShiftSelectedItems
        {
            get
            {
                if (this.m_ShiftSelectedItems == null)
                    this.m_ShiftSelectedItems = new Collection<T>();

                return this.m_ShiftSelectedItems;
            }
        }

        protected abstract PivotSelectedCollectionBase<T> CreateNewInstance();

        /// <summary>
        /// The anchor of a shift selection: the first item shift-selected while no shift selection
        /// was pending.
        /// </summary>
        protected internal T PivotItem { get; set; }

        /// <summary>
        /// Raises no notification. Without shift, the anchor and shift list are cleared before
        /// appending. On the shift paths, an item already in the collection is taken out first and
        /// then appended again, so it moves to the end instead of appearing twice.
        /// </summary>
        protected internal virtual void SelectItem(T item, bool shiftKey)
        {
            if (shiftKey)
            {
                if (ShiftSelectedItems.Count == 0 && this.PivotItem == null)
                {
                    this.PivotItem = item;

                    if (item.IsSelected)
                        this.InternalRemoveItemSilently(this.IndexOf(item));

                    ShiftSelectedItems.Add(item);
                }
                else
                {
                    if (!item.IsSelected)
                        ShiftSelectedItems.Add(item);
                    else
                        this.Items.Remove(item);
                }
            }
            else 
            {
                ShiftSelectedItems.Clear();
                this.PivotItem = default(T);
            }

            InternalAddItemSilently(this.Count, item);
        }
        
        #endregion

        #region CollectionBase abstract class implementation
        protected override void AddItem(int index, T item)
        {
            // An item that already reports IsSelected is ignored, with no change and no
            // notification.
            if (!item.IsSelected)
            {
                PivotSelectedCollectionBase<T> oldCollection = this.CreateNewInstance();
                oldCollection.InternalAddRangeSilently(this);

                this.InternalAddItemSilently(index, item);

                if (this.Grid != null)
                {
                    this.OnSelectionChanged(oldCollection, this);
                    this.Grid.InvalidateScrollPanel();
                }
            }
        }

        internal void InternalAddItemSilently(int index, T item)
        {
            // With no Grid, the collection acts as a plain list and flags stay as they are.
            // Snapshots depend on this.
            if (this.Grid != null)
                item.SetSelected(true);
                
            base.AddItem(index, item);
        }

        protected override void InsertItem(int index, T item)
        {
            // Follows the same rule as AddItem: items that are already selected are skipped.
            if (!item.IsSelected)
            {
                PivotSelectedCollectionBase<T> oldCollection = this.CreateNewInstance();
                oldCollection.InternalAddRangeSilently(this);

                this.InternalAddItemSilently(index, item);

                if (this.Grid != null)
                {
                    this.OnSelectionChanged(oldCollection, this);
                    this.Grid.InvalidateScrollPanel();
                }
            }
        }

        /// <summary>
        /// Reports a change whenever a Grid is attached. The result is the base removal's result.
        /// </summary>
        protected override bool RemoveItem(int index)
        {
            PivotSelectedCollectionBase<T> oldCollection = this.CreateNewInstance();
            oldCollection.InternalAddRangeSilently(this);

            bool result = this.InternalRemoveItemSilently(index);
            if (this.Grid != null)
            {
                this.OnSelectionChanged(oldCollection, this);
                this.Grid.InvalidateScrollPanel();
            }

            return result;
        }

        internal bool InternalRemoveItemSilently(int index)
        {
            // Before removal, the item leaves the shift list and, if a Grid is attached, loses its
            // selected flag.
            T item = this.Items[index];
            if (this.ShiftSelectedItems.Contains(item))
                this.ShiftSelectedItems.Remove(item);

            if (this.Grid != null)
                item.SetSelected(false);

            return base.RemoveItem(index);
        }

        protected override void ReplaceItem(int index, T newItem)
        {
            // Does not check whether newItem is already selected.
            PivotSelectedCollectionBase<T> oldCollection = this.CreateNewInstance();
            oldCollection.InternalAddRangeSilently(this);

            this.InternalReplaceItemSilently(index, newItem);

            if (this.Grid != null)
            {
                this.OnSelectionChanged(oldCollection, this);
                this.Grid.InvalidateScrollPanel();
            }
        }

        internal void InternalReplaceItemSilently(int index, T item)
        {
            // With a Grid, the outgoing item is unflagged before the incoming one is flagged.
            if (this.Grid != null)
            {
                this.Items[index].SetSelected(false);
                item.SetSelected(true);
            }

            base.ReplaceItem(index, item);
        }

        protected override void ResetItems()
        {
            // The snapshot is taken before reset, so the grid receives the full previous
            // selection.
            PivotSelectedCollectionBase<T> oldCollection = this.CreateNewInstance();
            oldCollection.InternalAddRangeSilently(this);

            this.InternalResetItemsSilently();

            if (this.Grid != null)
            {
                this.OnSelectionChanged(oldCollection, this);
                this.Grid.InvalidateScrollPanel();
            }
        }

        internal void InternalResetItemsSilently()
        {
            // Unflags every item and also clears the shift list and anchor, so the next
            // shift-click starts a new range.
            if (this.Grid != null)
            {
                foreach (T item in this.Items)
                {
                    item.SetSelected(false);
                }
            }

            this.ShiftSelectedItems.Clear();
            this.PivotItem = default(T);

            base.ResetItems();
        }

        /// <summary>
        /// Copies items in order through the silent add. The snapshots use this.
        /// </summary>
        internal void InternalAddRangeSilently(PivotSelectedCollectionBase<T> items)
        {
            foreach (var item in items)
            {
                InternalAddItemSilently(this.Count, item);
            }
        }

        /// <summary>
        /// When null, flags are not touched and no notifications are raised.
        /// </summary>
        public XamPivotGrid Grid { get; protected internal set; }
        #endregion
    }

    #region PivotSelectedRowsCollection
    public class PivotSelectedRowsCollection : PivotSelectedCollectionBase<PivotDataRow>
    {
        protected override void OnSelectionChanged(PivotSelectedCollectionBase<PivotDataRow> oldCollection, 
            PivotSelectedCollectionBase<PivotDataRow> newCollection)
        {
            // The casts hold because CreateNewInstance returns this same type for the snapshot.
            if (this.Grid != null)
                this.Grid.OnSelectedRowsCollectionChanged((PivotSelectedRowsCollection)oldCollection, 
                    (PivotSelectedRowsCollection)newCollection);
        }

        protected override PivotSelectedCollectionBase<PivotDataRow> CreateNewInstance()
        {
            return new PivotSelectedRowsCollection();
        }
    }
    #endregion

    #region PivotSelectedCellsCollection
    public class PivotSelectedCellsCollection : PivotSelectedCollectionBase<PivotCell>
    {
        protected override void OnSelectionChanged(PivotSelectedCollectionBase<PivotCell> oldCollection, 
            PivotSelectedCollectionBase<PivotCell> newCollection)
        {
            if (this.Grid != null)
                this.Grid.OnSelectedCellsCollectionChanged((PivotSelectedCellsCollection)oldCollection, 
                    (PivotSelectedCellsCollection)newCollection);
        }

        protected override PivotSelectedCollectionBase<PivotCell> CreateNewInstance()
        {
            return new PivotSelectedCellsCollection();
        }
    } 
    #endregion

    #region PivotSelectedColumnsCollection
    public class PivotSelectedColumnsCollection : PivotSelectedCollectionBase<PivotDataColumn>
    {
        protected override void OnSelectionChanged(PivotSelectedCollectionBase<PivotDataColumn> oldCollection,
            PivotSelectedCollectionBase<PivotDataColumn> newCollection)
        {
            if (this.Grid != null)
                this.Grid.OnSelectedColumnsCollectionChanged((PivotSelectedColumnsCollection)oldCollection,
                    (PivotSelectedColumnsCollection)newCollection);
        }

        protected override PivotSelectedCollectionBase<PivotDataColumn> CreateNewInstance()
        {
            return new PivotSelectedColumnsCollection();
        }
    }
    #endregion

    /// <summary>
    /// Selection modes for cells, rows and columns, plus the selected-item collections the grid
    /// reads and changes.
    /// </summary>
    public class PivotSelectionSettings : PivotSettingsBase, IDisposable
    {
        /// <summary>
        /// An identifier for the <see cref="CellSelection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CellSelectionProperty =
            DependencyProperty.Register("CellSelection", typeof(PivotSelectionType), typeof(PivotSelectionSettings),
            new PropertyMetadata(PivotSelectionType.Single, CellSelectionChanged));

        /// <summary>
        /// An identifier for the <see cref="RowSelection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowSelectionProperty =
            DependencyProperty.Register("RowSelection", typeof(PivotSelectionType), typeof(PivotSelectionSettings),
            new PropertyMetadata(PivotSelectionType.Single, RowSelectionChanged));

        /// <summary>
        /// An identifier for the <see cref="ColumnSelection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnSelectionProperty =
            DependencyProperty.Register("ColumnSelection", typeof(PivotSelectionType), typeof(PivotSelectionSettings),
            new PropertyMetadata(PivotSelectionType.Single, ColumnSelectionChanged));

        /// <summary>
        /// Defaults to SelectCell. A change only raises PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty CellSelectionActionProperty =
            DependencyProperty.Register("CellSelectionAction", typeof(PivotCellSelectionAction), typeof(PivotSelectionSettings),
            new PropertyMetadata(PivotCellSelectionAction.SelectCell, CellSelectionActionChanged));

        /// <summary>
        /// Gets/Sets the property which defines whether the cells will be seletable and how.
        /// </summary>
        public PivotSelectionType CellSelection
        {
            get { return (PivotSelectionType)this.GetValue(CellSelectionProperty); }
            set { this.SetValue(CellSelectionProperty, value); }
        }

        private static void CellSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Switching to None with a Grid attached clears the grid's selected cells. Other modes
            // leave the selection as it is.
            var _this = (PivotSelectionSettings)obj;
            _this.OnPropertyChanged("CellSelection");
            if (_this.Grid != null && _this.CellSelection == PivotSelectionType.None)
            {
                _this.Grid.SelectionSettings.SelectedCells.Clear();
            }
        }

        /// <summary>
        /// Gets/Sets the property which defines whether the rows will be seletable and how.
        /// </summary>
        public PivotSelectionType RowSelection
        {
            get { return (PivotSelectionType)this.GetValue(RowSelectionProperty); }
            set { this.SetValue(RowSelectionProperty, value); }
        }

        private static void RowSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // With None and a Grid attached, the grid's selected rows are cleared.
            var _this = (PivotSelectionSettings)obj;
            _this.OnPropertyChanged("RowSelection");
            if (_this.Grid != null && _this.RowSelection == PivotSelectionType.None)
            {
                _this.Grid.SelectionSettings.SelectedRows.Clear();
            }
        }

        /// <summary>
        /// Gets/Sets the property which defines whether the columns will be seletable and how.
        /// </summary>
        public PivotSelectionType ColumnSelection
        {
            get { return (PivotSelectionType)this.GetValue(ColumnSelectionProperty); }
            set { this.SetValue(ColumnSelectionProperty, value); }
        }

        private static void ColumnSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // With None and a Grid attached, the grid's selected columns are cleared.
            var _this = (PivotSelectionSettings)obj;
            _this.OnPropertyChanged("ColumnSelection");
            if (_this.Grid != null && _this.ColumnSelection == PivotSelectionType.None)
            {
                _this.Grid.SelectionSettings.SelectedColumns.Clear();
            }
        }

        /// <summary>
        /// Gets/Sets the action taken when a cell is selected.
        /// </summary>
        public PivotCellSelectionAction CellSelectionAction
        {
            get { return (PivotCellSelectionAction)this.GetValue(CellSelectionActionProperty); }
            set { this.SetValue(CellSelectionActionProperty, value); }
        }

        private static void CellSelectionActionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var _this = (PivotSelectionSettings)obj;
            _this.OnPropertyChanged("CellSelectionAction");
        }


        private PivotSelectedCellsCollection m_SelectedCells;
        public PivotSelectedCellsCollection SelectedCells
        {
            get
            {
                // Created on first read, using the settings' Grid at that moment.
                return this.m_SelectedCells ?? (this.m_SelectedCells = new PivotSelectedCellsCollection { Grid = this.Grid });
            }
        }

        private PivotSelectedRowsCollection m_SelectedRows;
        public PivotSelectedRowsCollection SelectedRows
        {
            get
            {
                // Created on first read, using the settings' Grid at that moment.
                return this.m_SelectedRows ?? (this.m_SelectedRows = new PivotSelectedRowsCollection { Grid = this.Grid });
            }
        }

        private PivotSelectedColumnsCollection m_SelectedColumns;
        public PivotSelectedColumnsCollection SelectedColumns
        {
            get
            {
                // Created on first read, using the settings' Grid at that moment.
                return this.m_SelectedColumns ?? (this.m_SelectedColumns = new PivotSelectedColumnsCollection { Grid = this.Grid });
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposes only the selected-cells collection, and only if it was ever created.
            if (m_SelectedCells != null)
                m_SelectedCells.Dispose();
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
