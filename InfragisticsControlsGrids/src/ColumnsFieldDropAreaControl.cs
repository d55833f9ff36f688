namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The area of the <see cref="XamPivotGrid"/> that lists and takes the fields on columns.
    /// </summary>
    public class ColumnsFieldDropAreaControl : FieldsDropAreaControl
    {
        /// <summary>
        /// Gets <see cref="PivotPartType.Columns"/>.
        /// </summary>
        public override PivotPartType DropTargetType
        {
            get { return PivotPartType.Columns; }
        }
    }
}
