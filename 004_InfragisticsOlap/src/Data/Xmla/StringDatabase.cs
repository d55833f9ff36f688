namespace Infragistics.Olap.Data.Xmla
{
    /// <summary>
    /// A database known only by its name, as set before the server's databases are loaded (e.g. in
    /// XAML); the data source chooses the loaded database of that name.
    /// </summary>
    public class StringDatabase : IDatabase
    {
        #region Fields

        private readonly string _name;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="StringDatabase"/> class.
        /// </summary>
        /// <param name="name">The name of the database.</param>
        public StringDatabase(string name)
        {
            _name = name;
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
        /// Gets the unique name of the database, which is its name.
        /// </summary>
        public string UniqueName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the caption of the database, which is its name.
        /// </summary>
        public string Caption
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the description of the database; a database known only by its name has none.
        /// </summary>
        public string Description
        {
            get
            {
                return null;
            }
        }

        #endregion Properties
    }
}
