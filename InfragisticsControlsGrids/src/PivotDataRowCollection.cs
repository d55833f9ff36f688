/*
 * Lists the data rows of a pivot layout without creating them up front. A row object is created
 * the first time its index is read. The count always follows the number of tuples on the result's
 * row axis.
 */
using System;
using Infragistics.Collections;
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// PivotDataRow collection. Constructs new <see cref="PivotDataRow"/> on request.
    /// </summary>
    public class PivotDataRowCollection : CollectionBase<PivotDataRow>
    {
        private readonly PivotGridLayout _owner;

        public PivotDataRowCollection(PivotGridLayout owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Hidden from editors; it only forwards to the base Clear.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// When an index is read and holds no row yet, a new row is created with that Index and
        /// stored silently at that index. Later reads of the same index then return the same
        /// object.
        /// </summary>
        protected override PivotDataRow GetItem(int index)
        {
            PivotDataRow item = base.GetItem(index);

            if (item == null)
            {
                PivotDataRow newItem = new PivotDataRow(this._owner);
                
                newItem.Index = index;

                AddItemSilently(index, newItem);

                return newItem;
            }

            return item;
        }

        /// <summary>
        /// Reports 0 when there is no result or no row axis, so no rows are created in that case.
        /// </summary>
        protected override int GetCount()
        {
            if (this._owner.Result == null || this._owner.Result.RowAxis == null)
            {
                return 0;
            }

            return this._owner.Result.RowAxis.Tuples.Count;
        }
    }
}
