namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The area of the <see cref="XamPivotGrid"/> that lists and takes the fields on rows.
    /// </summary>
    public class RowsFieldDropAreaControl : FieldsDropAreaControl
    {
        /// <summary>
        /// Gets <see cref="PivotPartType.Rows"/>.
        /// </summary>
        public override PivotPartType DropTargetType
        {
            get { return PivotPartType.Rows; }
        }
    }
}
