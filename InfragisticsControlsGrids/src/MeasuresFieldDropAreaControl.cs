namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The area of the <see cref="XamPivotGrid"/> that lists and takes the measures.
    /// </summary>
    public class MeasuresFieldDropAreaControl : FieldsDropAreaControl
    {
        /// <summary>
        /// Gets <see cref="PivotPartType.Measures"/>.
        /// </summary>
        public override PivotPartType DropTargetType
        {
            get { return PivotPartType.Measures; }
        }
    }
}
