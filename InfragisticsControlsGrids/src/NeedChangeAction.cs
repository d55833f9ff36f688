/*
 * Lists the edits ModifyCollections can apply to a pivot area's items.
 */
namespace Infragistics.Controls.Grids
{
    public enum NeedChangeAction
    {
        Add,
        Remove,
        Insert,
        Swap
    }
}
