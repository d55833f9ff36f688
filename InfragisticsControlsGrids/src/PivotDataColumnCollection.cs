using System;
using Infragistics.Collections;
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// PivotDataColumn collection. Constructs new <see cref="PivotDataColumn"/> on request.
    /// </summary>
    public class PivotDataColumnCollection : CollectionBase<PivotDataColumn>
    {
        private readonly PivotGridLayout _owner;

        public PivotDataColumnCollection(PivotGridLayout owner)
        {
            this._owner = owner;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Columns are made lazily the first time their index is read, with Index fixed to that
        /// position, then stored without raising collection change events.
        /// </summary>
        protected override PivotDataColumn GetItem(int index)
        {
            PivotDataColumn item = base.GetItem(index);

            if (item == null)
            {
                PivotDataColumn newItem = new PivotDataColumn(this._owner);

                newItem.Index = index;

                AddItemSilently(index, newItem);

                return newItem;
            }

            return item;
        }

        /// <summary>
        /// The count follows the column axis tuples of the current result and is 0 when there is
        /// no result or no column axis.
        /// </summary>
        protected override int GetCount()
        {
            if (this._owner.Result == null || this._owner.Result.ColumnAxis == null)
            {
                return 0;
            }

            return this._owner.Result.ColumnAxis.Tuples.Count;
        }
    }
}
