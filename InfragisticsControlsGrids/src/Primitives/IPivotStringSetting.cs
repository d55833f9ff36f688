namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Declares methods and properties for changing of generic strings in the XamPivotGrid.
    /// </summary>  
    public interface IPivotStringSetting
    {
        /// <summary>
        /// Gets the <see cref="PivotStringSettings"/> object.
        /// </summary>
        PivotStringSettings StringSetting { get; set; }
    }
}
