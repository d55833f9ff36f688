/*
 * Maps each PivotGridCommandType to an ICommand and defines those commands. A CommandSource asks
 * ResolveCommand for a command object; most commands then expect an IOlapViewModel as the
 * parameter, call one method on it, mark the CommandSource as handled and finish with
 * base.Execute. RefreshGridCommand can also find the view model by climbing from a UI element to
 * an IPivotViewModel host, RemoveFilterCellCommand works from the clicked field control, and
 * PivotChangedCommand hands a ModifyCollectionInfo to the ModifyCollections extension.
 */
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Menus;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// ICommandSource object that provides simple access to common PivotGrid commands.
    /// </summary>
    public class XamPivotGridCommandSource : CommandSource
    {
        /// <summary>
        /// Gets or sets which command the CommandSource object is associated with.
        /// </summary>
        public PivotGridCommandType CommandType { get; set; }

        #region option

        /// <summary>
        /// This member overrides <see cref="CommandSource.ResolveCommand()"/>.
        /// </summary>
        /// <returns>An <see cref="Infragistics.CommandBase"/> or null.</returns>
        protected override ICommand ResolveCommand()
        {
            // A new command object is built on every call; MultiDimensional, RemoveColumns,
            // RemoveRows and RemoveMeasures have no case and resolve to null.
            switch (CommandType)
            {
                case PivotGridCommandType.NeedChangeSource:
                    return new NeedChangeSourceCommand();
                case PivotGridCommandType.RefreshGrid:
                    return new RefreshGridCommand();
                case PivotGridCommandType.RefreshGridImmediately:
                    return new RefreshGridImmediatelyCommand();
                case PivotGridCommandType.LoadCubes:
                    return new LoadCubesCommand();
                case PivotGridCommandType.PivotGrid:
                    return new PivotGridCommand();
                case PivotGridCommandType.RequestMembers:
                    return new RequestMembersCommand();
                case PivotGridCommandType.PivotChanged:
                    return new PivotChangedCommand();
                case PivotGridCommandType.RemoveFilterCell:
                    return new RemoveFilterCellCommand();
                case PivotGridCommandType.SwitchAxisMember:
                    return new SwitchAxisMemberCommand();
            }

            return null;
        } 
        #endregion
    }


    #region RefreshGridCommand

    public class RefreshGridCommand : CommandBase
    {
        /// <summary>
        /// A parameter that is not a XamTree, or a tree with no items, allows execution. With one
        /// item, execution is refused only when its container exists and is explicitly unchecked.
        /// With several items, at least one realized container must be checked or indeterminate:
        /// three items all unchecked return false, and so do items whose containers are not
        /// generated.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            if (parameter != null)
            {
                XamTree tree = parameter as XamTree;
                if (tree != null)
                {
                    if (tree.Items.Count > 0)
                    {

                        if (tree.Items.Count == 1)
                        {
                            var treeItem = tree.ItemContainerGenerator.ContainerFromIndex(0) as XamTreeItem;

                            // The IsChecked != null test keeps the indeterminate state from
                            // counting as unchecked, because GetValueOrDefault maps null to false.
                            if (treeItem != null && !treeItem.IsChecked.GetValueOrDefault() && treeItem.IsChecked != null)
                            {
                                return false;
                            }

                        }
                        else
                        {
                            for (int i = 0; i < tree.Items.Count; i++)
                            {
                                XamTreeItem treeItem = tree.ItemContainerGenerator.ContainerFromIndex(i) as XamTreeItem;
                                if (treeItem != null && (treeItem.IsChecked.GetValueOrDefault() || treeItem.IsChecked == null))
                                {
                                    return true;
                                }
                            }
                            return false;                           

                            
                        }                        
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts the view model itself or any element inside a host implementing IPivotViewModel.
        /// The walk climbs the visual tree and falls back to the logical Parent where a
        /// FrameworkElement has no visual parent, stopping at the first IPivotViewModel or when no
        /// parent is left; if none is found nothing is refreshed.
        /// </summary>
        public override void Execute(object parameter)
        {

            IOlapViewModel viewModel = parameter as IOlapViewModel;
            if (viewModel == null)
            {
                var obj = parameter as DependencyObject;
                if (obj == null)
                    return;                

                IPivotViewModel pvinfo = parameter as IPivotViewModel;

                while (pvinfo == null && obj != null)
                {
                    var depObj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                    if (depObj == null)
                    {
                        var element = obj as System.Windows.FrameworkElement;
                        if (element != null)
                        {
                            depObj = element.Parent;
                        }
                    }
    
                    obj = depObj;
                    pvinfo = depObj as IPivotViewModel;
                }
                if (pvinfo != null)
                {
                    viewModel = pvinfo.DataSource;
                }
            }

            // While ModifyCollections holds DeferredLayoutUpdate true, the refresh is skipped and
            // Handled stays unset; base.Execute runs either way.
            if (viewModel != null && !viewModel.DeferredLayoutUpdate)
            {
                viewModel.RefreshGrid();
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    #endregion

    #region RefreshGridImmediatelyCommand

    public class RefreshGridImmediatelyCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Refreshes without looking at DeferredLayoutUpdate, and only when the parameter is an
        /// IOlapViewModel itself; no tree walk is done.
        /// </summary>
        public override void Execute(object parameter)
        {
            IOlapViewModel viewModel = parameter as IOlapViewModel;
            if (viewModel != null)
            {
                viewModel.RefreshGrid();
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    #endregion

    #region LoadCubesCommand

    public class LoadCubesCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            IOlapViewModel viewModel = parameter as IOlapViewModel;
            if (viewModel != null)
            {
                // Handled is set as soon as LoadSchemaAsync returns.
                viewModel.LoadSchemaAsync();
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    #endregion

    #region RemoveFilterCellCommand

    public class RemoveFilterCellCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // The parameter must be a FieldItemControl; the direct cast throws for any other type.
            Primitives.FieldItemControl fieldItemControl = (Infragistics.Controls.Grids.Primitives.FieldItemControl)parameter;
            BaseMeasureViewModel baseMeasure = fieldItemControl.Content as BaseMeasureViewModel;
            // The field's area is in the template of a grid or of a data selector; the host's data
            // source is the one the field is removed from.
            IOlapViewModel dataSource = TemplatedParentHelper.GetTemplatedParentInstance<IPivotViewModel>(fieldItemControl).DataSource;

            // A measure is removed from Measures whatever area owns the control, and the method
            // returns before the area switch.
            if (baseMeasure != null)
            {
                // RemoveRange takes a sequence of IAreaItemViewModel, so the single item is
                // wrapped in a list and cast.
                List<object> lstTemp = new List<object> { baseMeasure };
                var lstMeasures = lstTemp.Cast<IAreaItemViewModel>();
                dataSource.Measures.RemoveRange(lstMeasures);

                this.CommandSource.Handled = true;
                base.Execute(parameter);
                return;
            }


            IAreaItemViewModel areaItemViewModel = fieldItemControl.Content as IAreaItemViewModel;
            if (areaItemViewModel != null)
            {
                List<object> lstTemp = new List<object> { areaItemViewModel };
                // The owning area's DropTargetType picks the collection that loses the item; for
                // Measures or any other type nothing is removed, yet Handled is still set.
                switch (fieldItemControl.Owner.DropTargetType)
                {
                    case PivotPartType.Rows:
                        var lstRows = lstTemp.Cast<IAreaItemViewModel>();
                        dataSource.Rows.RemoveRange(lstRows);
                        break;
                    case PivotPartType.Columns:
                        var lstColumns = lstTemp.Cast<IAreaItemViewModel>();
                        dataSource.Columns.RemoveRange(lstColumns);
                        break;
                    case PivotPartType.Filters:
                        var lstFilters = lstTemp.Cast<IAreaItemViewModel>();
                        dataSource.Filters.RemoveRange(lstFilters);
                        break;
                }
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    #endregion

    #region PivotGridCommand

    public class PivotGridCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            IOlapViewModel viewModel = parameter as IOlapViewModel;
            if (viewModel != null)
            {
                viewModel.PivotGrid();
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    #endregion

    #region NeedChangeSourceCommand

    public class NeedChangeSourceCommand : CommandBase
    {
        /// <summary>
        /// Only CanExecute is declared; execution is left to CommandBase.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }
    } 

    #endregion

    #region RequestMembersCommand

    public class RequestMembersCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Marks the command handled when the parameter is an IOlapViewModel; no method of the view
        /// model is called.
        /// </summary>
        public override void Execute(object parameter)
        {
            IOlapViewModel viewModel = parameter as IOlapViewModel;
            if (viewModel != null)
            {
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    #endregion

    #region PivotChangedCommand

    public class PivotChangedCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var viewModel = parameter as IOlapViewModel;
            // The info comes from the resolved command parameter when it is a
            // ModifyCollectionInfo, otherwise from what PivotCollectionModifier holds for the
            // source element. The parameter must be an IOlapViewModel because viewModel is used
            // without a null check, and the info's Items are empty once ModifyCollections returns.
            ModifyCollectionInfo info = CommandSource.ParameterResolved as ModifyCollectionInfo ?? PivotCollectionModifier.GetCollectionInfo(CommandSource.SourceElement);
            viewModel.ModifyCollections(info);

            base.Execute(parameter);
        }
    }

    #endregion

    #region SwitchAxisMemberCommand

    public class SwitchAxisMemberCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            PivotHeaderCell pivotHeaderCell = parameter as PivotHeaderCell;

            if (pivotHeaderCell != null)
            {
                // Each execution flips the header cell between expanded and collapsed; any other
                // parameter leaves only base.Execute to run.
                pivotHeaderCell.IsExpanded = !pivotHeaderCell.IsExpanded;

                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    } 
    #endregion
}
