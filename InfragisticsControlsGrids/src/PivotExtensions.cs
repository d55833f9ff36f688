/*
 * Extension methods let drag-and-drop and command code edit the four areas of an IOlapViewModel:
 * columns, rows, filters and measures. IsItemsAlreadyAdded tests whether a hierarchy or measure is
 * already placed by comparing unique names. RemoveItems strips given items out of every area that
 * holds them. ModifyCollections applies one add, remove, insert or swap described by a
 * ModifyCollectionInfo, calling RemoveItems first for columns, rows and filters so a hierarchy
 * moves between areas instead of appearing twice, and it runs the whole edit with
 * DeferredLayoutUpdate switched on.
 */
using System.Collections.Generic;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.Linq;
using System.Windows;

namespace Infragistics.Controls.Grids
{
    public static class PivotExtensions
    {
        /// <summary>
        /// Returns true at the first match and false when nothing matches, including for an empty
        /// sequence. Filter items are matched by Hierarchy.UniqueName against Columns, Rows and
        /// Filters in that order; measure items by Measure.UniqueName against Measures only. Items
        /// of neither type are skipped. The sequence is walked up to four times, so it must yield
        /// the same items on each pass.
        /// </summary>
        public static bool IsItemsAlreadyAdded(this IOlapViewModel viewModel, IEnumerable<object> items)
        {
            foreach (var item in items)
            {
                var filter = item as IFilterViewModel;
                if (filter != null)
                {
                    foreach (var viewModelItem in viewModel.Columns)
                    {
                        // Every entry in Columns is expected to be an IFilterViewModel, since the
                        // direct cast throws InvalidCastException for any other entry; Rows and
                        // Filters are cast the same way below.
                        IFilterViewModel vmColumns = (IFilterViewModel)viewModelItem;

                        // Identity is the hierarchy's unique name, not the object, so a different
                        // view model for the same hierarchy still counts as added.
                        if (vmColumns.Hierarchy.UniqueName == filter.Hierarchy.UniqueName)
                            return true;
                    }
                }
            }

            foreach (var item in items)
            {
                var filter = item as IFilterViewModel;
                if (filter != null)
                {
                    foreach (var viewModelItem in viewModel.Rows)
                    {
                        IFilterViewModel vmRow = (IFilterViewModel)viewModelItem;

                        if (vmRow.Hierarchy.UniqueName == filter.Hierarchy.UniqueName)
                            return true;
                    }
                }
            }

            foreach (var item in items)
            {
                var filter = item as IFilterViewModel;
                if (filter != null)
                {
                    foreach (var viewModelItem in viewModel.Filters)
                    {
                        IFilterViewModel vmFilter = (IFilterViewModel)viewModelItem;

                        if (vmFilter.Hierarchy.UniqueName == filter.Hierarchy.UniqueName)
                            return true;
                    }
                }
            }

            foreach (var item in items)
            {
                var measure = item as IMeasureViewModel;
                if (measure != null)
                {
                    foreach (var viewModelItem in viewModel.Measures)
                    {
                        // Each Measures entry must be an IMeasureViewModel for this cast, and
                        // entries are compared by the measure's unique name.
                        IMeasureViewModel measureVM = (IMeasureViewModel)viewModelItem;

                        if (measureVM.Measure.UniqueName == measure.Measure.UniqueName)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes each given item from whichever of Columns, Rows, Filters and Measures contains
        /// it, visiting the areas in that order. Items are tested with Contains, so matching
        /// follows the collection's own equality rather than unique names as in
        /// IsItemsAlreadyAdded. Items that are not IAreaItemViewModel become null before the test.
        /// </summary>
        public static void RemoveItems(this IOlapViewModel viewModel, IEnumerable<object> items)
        {
            // Only items the area already contains are collected, so RemoveRange is handed just
            // those.
            List<IAreaItemViewModel> itemsToRemove = new List<IAreaItemViewModel>();
            foreach (var item in items)
            {
                IAreaItemViewModel areaItem = (item as IAreaItemViewModel);
                if (viewModel.Columns.Contains(areaItem))
                {
                    itemsToRemove.Add(areaItem);
                }
            }
            // An area that holds none of the items gets no RemoveRange call.
            if (itemsToRemove.Count > 0)
            {
                viewModel.Columns.RemoveRange(itemsToRemove);
            }

            List<IAreaItemViewModel> rowsItemsToRemove = new List<IAreaItemViewModel>();
            foreach (var item in items)
            {
                IAreaItemViewModel areaItem = (item as IAreaItemViewModel);
                if (viewModel.Rows.Contains(areaItem))
                {
                    rowsItemsToRemove.Add(areaItem);
                }
            }
            if (rowsItemsToRemove.Count > 0)
            {
                viewModel.Rows.RemoveRange(rowsItemsToRemove);
            }

            List<IAreaItemViewModel> filtersItemsToRemove = new List<IAreaItemViewModel>();
            foreach (var item in items)
            {
                IAreaItemViewModel areaItem = (item as IAreaItemViewModel);
                if (viewModel.Filters.Contains(areaItem))
                {
                    filtersItemsToRemove.Add(areaItem);
                }
            }
            if (filtersItemsToRemove.Count > 0)
            {
                viewModel.Filters.RemoveRange(filtersItemsToRemove);
            }

            List<IAreaItemViewModel> measuresItemsToRemove = new List<IAreaItemViewModel>();
            foreach (var item in items)
            {
                IAreaItemViewModel areaItem = (item as IAreaItemViewModel);
                if (viewModel.Measures.Contains(areaItem))
                {
                    measuresItemsToRemove.Add(areaItem);
                }
            }
            if (measuresItemsToRemove.Count > 0)
            {
                viewModel.Measures.RemoveRange(measuresItemsToRemove);
            }
        }

        /// <summary>
        /// Applies ChangeAction to the area named by PivotPartType using Index and Items. For Add,
        /// an Index above -1 inserts at that position and -1 appends: Add with Index 0 puts the
        /// items first, Add with Index -1 puts them last. Insert uses Index as given. DeleteArea
        /// removes the items from every area, and None changes nothing.
        /// </summary>
        public static void ModifyCollections(this IOlapViewModel viewModel, ModifyCollectionInfo modifyCollectionInfo)
        {
            int index = modifyCollectionInfo.Index;
            PivotPartType pivotPartType = modifyCollectionInfo.PivotPartType;
            NeedChangeAction changeType = modifyCollectionInfo.ChangeAction;
            ICollection<object> items = modifyCollectionInfo.Items;

            // The caller's deferral setting is saved for the finally block; while the flag is
            // true, RefreshGridCommand does not refresh the grid.
            var isDefferedUpdate = viewModel.DeferredLayoutUpdate;
            viewModel.DeferredLayoutUpdate = true;
            try
            {
                switch (pivotPartType)
                {
                    case PivotPartType.Columns:
                        // Cast is lazy, so columns reads items only when InsertRange, AddRange,
                        // RemoveRange or SwapItems enumerates it; this is why items may be cleared
                        // only in the finally block, after the edit.
                        IEnumerable<IAreaItemViewModel> columns = items.Cast<IAreaItemViewModel>();
                        switch (changeType)
                        {
                            case NeedChangeAction.Add:
                                {
                                    // The items are first removed from every area, Columns
                                    // included, so dropping a field already on columns moves it
                                    // and moving one from rows or filters leaves no copy behind.
                                    RemoveItems(viewModel, items);
                                    if (index > -1)
                                        viewModel.Columns.InsertRange(index, columns);
                                    else
                                        viewModel.Columns.AddRange(columns);
                                    break;
                                }
                            case NeedChangeAction.Remove:
                                // Remove touches only this area; the same items in other areas
                                // stay where they are.
                                viewModel.Columns.RemoveRange(columns);
                                break;
                            case NeedChangeAction.Insert:
                                RemoveItems(viewModel, items);
                                viewModel.Columns.InsertRange(index, columns);
                                break;
                            case NeedChangeAction.Swap:
                                viewModel.Columns.SwapItems(columns, index);
                                break;

                        }
                        break;
                    case PivotPartType.Rows:
                        IEnumerable<IAreaItemViewModel> modifyItems = items.Cast<IAreaItemViewModel>();
                        switch (changeType)
                        {
                            case NeedChangeAction.Add:
                                RemoveItems(viewModel, items);
                                if (index > -1)
                                    viewModel.Rows.InsertRange(index, modifyItems);
                                else
                                    viewModel.Rows.AddRange(modifyItems);
                                break;
                            case NeedChangeAction.Remove:
                                viewModel.Rows.RemoveRange(modifyItems);
                                break;
                            case NeedChangeAction.Insert:
                                RemoveItems(viewModel, items);
                                viewModel.Rows.InsertRange(index, modifyItems);
                                break;
                            case NeedChangeAction.Swap:
                                viewModel.Rows.SwapItems(modifyItems, index);
                                break;
                        }
                        break;
                    case PivotPartType.Measures:
                        // Measures skip RemoveItems, so a measure is not first taken out of
                        // Measures or any other area before being added or inserted.
                        var measures = items.Cast<IAreaItemViewModel>();
                        switch (changeType)
                        {
                            case NeedChangeAction.Add:
                                if (index > -1)
                                    viewModel.Measures.InsertRange(index, measures);
                                else
                                    viewModel.Measures.AddRange(measures);
                                break;
                            case NeedChangeAction.Remove:
                                viewModel.Measures.RemoveRange(measures);
                                break;
                            case NeedChangeAction.Insert:
                                viewModel.Measures.InsertRange(index, measures);
                                break;
                            case NeedChangeAction.Swap:
                                viewModel.Measures.SwapItems(measures, index);
                                break;
                        }
                        break;
                    case PivotPartType.Filters:
                        IEnumerable<IAreaItemViewModel> mdxElements = items.Cast<IAreaItemViewModel>();
                        switch (changeType)
                        {
                            case NeedChangeAction.Add:
                                {
                                    RemoveItems(viewModel, items);
                                    if (index > -1)
                                        viewModel.Filters.InsertRange(index, mdxElements);
                                    else
                                        viewModel.Filters.AddRange(mdxElements);
                                    break;
                                }
                            case NeedChangeAction.Remove:
                                viewModel.Filters.RemoveRange(mdxElements);
                                break;
                            case NeedChangeAction.Insert:
                                RemoveItems(viewModel, items);
                                viewModel.Filters.InsertRange(index, mdxElements);

                                break;
                            case NeedChangeAction.Swap:
                                viewModel.Filters.SwapItems(mdxElements, index);
                                break;

                        }
                        break;
                                          
                    // DeleteArea ignores Index and ChangeAction and only removes the items from
                    // all areas.
                    case PivotPartType.DeleteArea:
                        RemoveItems(viewModel, items);
                        break;
                }
            }
            catch (System.Exception ex)
            {                                                
                // Any exception from the edit is shown in a message box and not rethrown, so the
                // caller carries on normally.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Items is emptied whether or not the edit failed, so the same
                // ModifyCollectionInfo carries no items afterwards; the deferral flag is then set
                // back to its saved value.
                items.Clear();
                viewModel.DeferredLayoutUpdate = isDefferedUpdate;
            }
        }
    }
}
