namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The area of the <see cref="XamPivotGrid"/> that lists and takes the fields that filter the data.
    /// </summary>
    public class FiltersFieldDropAreaControl : FieldsDropAreaControl
    {
        /// <summary>
        /// Gets <see cref="PivotPartType.Filters"/>.
        /// </summary>
        public override PivotPartType DropTargetType
        {
            get { return PivotPartType.Filters; }
        }
    }
}
