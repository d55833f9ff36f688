namespace Infragistics.Controls.Menus
{
    /// <summary>
    /// Position describing the location of a dropped item.
    /// </summary>
    public enum DropPosition
    {
        /// <summary>
        /// The operation describes an insert of an item before another item.
        /// </summary>
        DropBefore,

        /// <summary>
        /// The operation describes an insert of an item after another item.
        /// </summary>
        DropAfter,

        /// <summary>
        /// The operation describes an insert of an item in another item.
        /// </summary>
        DropOnto,
    }
}
