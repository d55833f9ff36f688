namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the command types for the <see cref="XamPivotGridColumnSource"/>.
    /// </summary>
    public enum PivotColumnCommandType
    {
        /// <summary>
        /// Sorts a column in ascending order.
        /// </summary>
        /// <example><![CDATA[
        /// <igDP:XamPivotGridColumn HeaderChanged="xamPivotGridColumn_HeaderChanged">
        ///    <igDP:XamPivotGridColumn.Header>
        ///        <StackPanel>
        ///            <TextBlock Text="Sales" />
        ///            <StackPanel Orientation="Horizontal">
        ///                <igDP:XamPivotGridColumnSource CommandType="SortAscending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortToggle" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortDescending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="Unsort" />
        ///            </StackPanel>
        ///        </StackPanel>
        ///    </igDP:XamPivotGridColumn.Header>
        /// </igDP:XamPivotGridColumn>
        /// ]]></example>
        SortAscending,

        /// <summary>
        /// Toggles through the sorting options of a column (ascending, descending, none).
        /// </summary>
        /// <example><![CDATA[
        /// <igDP:XamPivotGridColumn HeaderChanged="xamPivotGridColumn_HeaderChanged">
        ///    <igDP:XamPivotGridColumn.Header>
        ///        <StackPanel>
        ///            <TextBlock Text="Sales" />
        ///            <StackPanel Orientation="Horizontal">
        ///                <igDP:XamPivotGridColumnSource CommandType="SortAscending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortToggle" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortDescending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="Unsort" />
        ///            </StackPanel>
        ///        </StackPanel>
        ///    </igDP:XamPivotGridColumn.Header>
        /// </igDP:XamPivotGridColumn>
        /// ]]></example>
        SortToggle,

        /// <summary>
        /// Sorts a column in descending order.
        /// </summary>
        /// <example><![CDATA[
        /// <igDP:XamPivotGridColumn HeaderChanged="xamPivotGridColumn_HeaderChanged">
        ///    <igDP:XamPivotGridColumn.Header>
        ///        <StackPanel>
        ///            <TextBlock Text="Sales" />
        ///            <StackPanel Orientation="Horizontal">
        ///                <igDP:XamPivotGridColumnSource CommandType="SortAscending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortToggle" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortDescending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="Unsort" />
        ///            </StackPanel>
        ///        </StackPanel>
        ///    </igDP:XamPivotGridColumn.Header>
        /// </igDP:XamPivotGridColumn>
        /// ]]></example>
        SortDescending,

        /// <summary>
        /// Removes the sort from a column.
        /// </summary>
        /// <example><![CDATA[
        /// <igDP:XamPivotGridColumn HeaderChanged="xamPivotGridColumn_HeaderChanged">
        ///    <igDP:XamPivotGridColumn.Header>
        ///        <StackPanel>
        ///            <TextBlock Text="Sales" />
        ///            <StackPanel Orientation="Horizontal">
        ///                <igDP:XamPivotGridColumnSource CommandType="SortAscending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortToggle" />
        ///                <igDP:XamPivotGridColumnSource CommandType="SortDescending" />
        ///                <igDP:XamPivotGridColumnSource CommandType="Unsort" />
        ///            </StackPanel>
        ///        </StackPanel>
        ///    </igDP:XamPivotGridColumn.Header>
        /// </igDP:XamPivotGridColumn>
        /// ]]></example>
        Unsort
    }
}
