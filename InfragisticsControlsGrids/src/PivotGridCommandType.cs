namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the pre-defined commands for the <see cref="XamPivotGridCommandSource"/>.
    /// </summary>
    public enum PivotGridCommandType
    {
        /// <summary>
        /// When XamPivotGrid control is required to change source, then this command is Executed.
        /// </summary>
        NeedChangeSource,

        /// <summary>
        /// The command source resolves no command for this value.
        /// </summary>
        MultiDimensional,

        /// <summary>
        /// This command is Executed in the following cases:
        /// when all members in schema chooser tree are checked or unchecked (PivotGridSettingType.Connection),
        /// drag a measure between measure dimension in schema chooser treeview and row, column, filter,
        /// drop measure of the schema chooser (PivotGridSettingType.Pivot).
        /// </summary>
        RefreshGrid,

        /// <summary>
        /// This command is Executed in the following cases:
        /// if XamPivotGrid source is changed (PivotGridSettingType.Connection),
        /// when drag and drop row from schema chooser treeview (PivotGridSettingType.Pivot).
        /// </summary>
        RefreshGridImmediately,

        /// <summary>
        /// This command is Executed if new connection string is set (PivotGridSettingType.Connection).
        /// </summary>
        LoadCubes,

        /// <summary>
        /// This command is Executed if the checked items were dragged into 
        /// the column, row and filter.(PivotGridSettingType.Pivot).
        /// </summary>
        PivotGrid,

        /// <summary>
        /// This command is Executed if the checked items were dragged into 
        /// the column, row and filter.(PivotGridSettingType.Pivot).
        /// </summary>
        RequestMembers,

        /// <summary>
        /// RemoveColumns, RemoveRows and RemoveMeasures resolve to no command in
        /// XamPivotGridCommandSource.
        /// </summary>
        RemoveColumns,

        RemoveRows,

        RemoveMeasures,

        /// <summary>
        /// Applies a ModifyCollectionInfo to the view model through ModifyCollections.
        /// </summary>
        PivotChanged,

        /// <summary>
        /// Removes a field control's item from its area; measures are always removed from Measures.
        /// </summary>
        RemoveFilterCell,

        /// <summary>
        /// Toggles IsExpanded on the PivotHeaderCell parameter.
        /// </summary>
        SwitchAxisMember
    }
}
