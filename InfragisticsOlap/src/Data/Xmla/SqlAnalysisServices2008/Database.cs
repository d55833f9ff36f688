namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a database, a catalog, of the server.
    /// </summary>
    public class Database : Data.Base.OlapElement, IDatabase
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Database"/> class.
        /// </summary>
        /// <param name="name">The name of the database.</param>
        /// <param name="uniqueName">The unique name of the database.</param>
        /// <param name="caption">The caption of the database.</param>
        /// <param name="description">The description of the database.</param>
        public Database(string name, string uniqueName, string caption, string description)
            : base(name, uniqueName, caption, description)
        {
        }

        #endregion Ctors
    }
}
