namespace Infragistics.Olap
{
    /// <summary>
    /// Marks an item that can be placed in the rows, columns, filters or measures area of a layout.
    /// </summary>
    public interface IAreaItemViewModel
    {
    }
}
