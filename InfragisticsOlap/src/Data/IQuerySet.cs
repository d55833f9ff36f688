namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Marks a set placed on a query axis: a member set or a measure set.
    /// </summary>
    public interface IQuerySet
    {
    }
}
