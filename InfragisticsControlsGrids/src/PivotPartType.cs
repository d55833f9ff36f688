namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the <see cref="XamPivotGrid"/> part where items are placed.
    /// </summary>
    public enum PivotPartType
    {
        /// <summary>
        /// No part. ModifyCollections does nothing for this value.
        /// </summary>
        None,

        /// <summary>
        /// Specifies Columns part of the <see cref="XamPivotGrid"/>.
        /// </summary>
        Columns,

        /// <summary>
        /// Specifies Rows part of the <see cref="XamPivotGrid"/>.
        /// </summary>
        Rows,

        /// <summary>
        /// Specifies Filters part of the <see cref="XamPivotGrid"/>.
        /// </summary>
        Filters,

        /// <summary>
        /// Specifies Measures part of the <see cref="XamPivotGrid"/>.
        /// </summary>
        Measures,
        /// <summary>
        /// Not a real area: ModifyCollections removes the given items from every area.
        /// </summary>
        DeleteArea
    }
}
