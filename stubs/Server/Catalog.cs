// Stand-in for the XMLA server: a catalog (database) of the stand-in's cube model.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A catalog (an OLAP database) that holds cubes.
    /// </summary>
    public sealed class Catalog
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Catalog"/> class.
        /// </summary>
        /// <param name="name">The catalog name.</param>
        /// <param name="description">The catalog description.</param>
        public Catalog(string name, string description)
        {
            Name = name;
            Description = description;
            Cubes = new List<Cube>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the catalog name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the catalog description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the cubes of the catalog.
        /// </summary>
        public List<Cube> Cubes { get; private set; }

        #endregion
    }
}
