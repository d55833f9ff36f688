namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a key performance indicator of a cube, kept in the cube's key performance
    /// indicators.
    /// </summary>
    public class KeyPerformanceIndicator
    {
    }
}
