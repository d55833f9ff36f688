using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the OLAP schemas: what a data provider loads about a server, starting with the
    /// cubes of a database.
    /// </summary>
    public abstract class OlapSchema
    {
        #region Fields

        private readonly List<ICube> _cubes = new List<ICube>();
        private readonly OlapElementCollection<ICube> _cubesCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapSchema"/> class.
        /// </summary>
        protected OlapSchema()
        {
            _cubesCollection = new OlapElementCollection<ICube>(_cubes);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the cubes of the schema.
        /// </summary>
        public OlapElementCollection<ICube> Cubes
        {
            get
            {
                return _cubesCollection;
            }
        }

        #endregion Properties

        #region Internal Methods

        internal void AddCube(ICube cube)
        {
            _cubes.Add(cube);
        }

        internal void ClearCubes()
        {
            _cubes.Clear();
        }

        #endregion Internal Methods
    }
}
