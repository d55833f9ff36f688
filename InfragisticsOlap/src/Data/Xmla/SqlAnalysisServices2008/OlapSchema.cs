using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// The schema of an XMLA server: its databases and the cubes of a database.
    /// </summary>
    public class OlapSchema : Data.Base.OlapSchema
    {
        #region Fields

        private readonly List<IDatabase> _databases = new List<IDatabase>();
        private readonly ReadOnlyCollection<IDatabase> _databasesCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapSchema"/> class.
        /// </summary>
        public OlapSchema()
        {
            _databasesCollection = new ReadOnlyCollection<IDatabase>(_databases);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the databases of the server.
        /// </summary>
        public IEnumerable<IDatabase> Database
        {
            get
            {
                return _databasesCollection;
            }
        }

        /// <summary>
        /// Gets the list the data provider adds the databases to.
        /// </summary>
        internal IList<IDatabase> DatabasesCollection
        {
            get
            {
                return _databases;
            }
        }

        #endregion Properties
    }
}
