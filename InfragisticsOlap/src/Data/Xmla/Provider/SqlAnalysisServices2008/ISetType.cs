namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Marks the set elements an axis of an Xmla cellset can hold (tuples, members, unions and cross products).
    /// </summary>
    public interface ISetType
    {
    }
}
