namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a database, a catalog, of the server.
    /// </summary>
    public class Database : IDatabase
    {
        #region Fields

        private readonly string _name;
        private readonly string _uniqueName;
        private readonly string _caption;
        private readonly string _description;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Database"/> class.
        /// </summary>
        /// <param name="name">The name of the database.</param>
        /// <param name="uniqueName">The unique name of the database.</param>
        /// <param name="caption">The caption of the database.</param>
        /// <param name="description">The description of the database.</param>
        public Database(string name, string uniqueName, string caption, string description)
        {
            _name = name;
            _uniqueName = uniqueName;
            _caption = caption;
            _description = description;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the unique name of the database.
        /// </summary>
        public string UniqueName
        {
            get
            {
                return _uniqueName;
            }
        }

        /// <summary>
        /// Gets the caption of the database.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        /// <summary>
        /// Gets the description of the database.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        #endregion Properties
    }
}
