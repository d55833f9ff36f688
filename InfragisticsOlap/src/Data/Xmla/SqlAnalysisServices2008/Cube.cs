using System;
using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a cube of an XMLA server, in the database it belongs to.
    /// </summary>
    public class Cube : Data.Base.Cube
    {
        #region Fields

        private readonly CubeType _cubeType;
        private readonly string _catalogName;
        private readonly DateTime _lastDataUpdate;
        private readonly Collection<KeyPerformanceIndicator> _keyPerformanceIndicators = new Collection<KeyPerformanceIndicator>();

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Cube"/> class.
        /// </summary>
        /// <param name="name">The name of the cube, which is also its unique name.</param>
        /// <param name="caption">The caption of the cube.</param>
        /// <param name="description">The description of the cube.</param>
        /// <param name="type">The type of the cube.</param>
        /// <param name="catalogName">The name of the database the cube belongs to.</param>
        /// <param name="lastDataUpdate">When the data of the cube was last updated.</param>
        /// <param name="lastSchemaUpdate">When the schema of the cube was last updated.</param>
        public Cube(string name, string caption, string description, CubeType type, string catalogName, DateTime lastDataUpdate, DateTime lastSchemaUpdate)
            : base(name, caption, description)
        {
            _cubeType = type;
            _catalogName = catalogName;
            _lastDataUpdate = lastDataUpdate;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the type of the cube.
        /// </summary>
        public CubeType CubeType
        {
            get
            {
                return _cubeType;
            }
        }

        /// <summary>
        /// Gets the name of the database the cube belongs to; requests about the cube are sent to it.
        /// </summary>
        public string CatalogName
        {
            get
            {
                return _catalogName;
            }
        }

        /// <summary>
        /// Gets when the data of the cube was last updated.
        /// </summary>
        public DateTime LastDataUpdate
        {
            get
            {
                return _lastDataUpdate;
            }
        }

        /// <summary>
        /// Gets the key performance indicators of the cube.
        /// </summary>
        internal Collection<KeyPerformanceIndicator> KeyPerformanceIndicatorsCollection
        {
            get
            {
                return _keyPerformanceIndicators;
            }
        }

        #endregion Properties
    }
}
