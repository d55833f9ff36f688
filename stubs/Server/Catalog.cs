// Stand-in for the XMLA server: a catalog (database) of the stand-in's cube model.
using System;
using System.Collections.Generic;
using System.Linq;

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

        #region Methods

        /// <summary>
        /// Finds a cube by name, ignoring case.
        /// </summary>
        /// <param name="name">The cube name.</param>
        /// <returns>The cube.</returns>
        /// <exception cref="StandInException">UnknownCube: the catalog has no cube of that name.</exception>
        public Cube FindCube(string name)
        {
            Cube cube = Cubes.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (cube == null)
            {
                throw new StandInException("UnknownCube", "The cube '" + name + "' does not exist in the catalog '" + Name + "'.");
            }
            return cube;
        }

        /// <summary>
        /// Finds the catalog a request names, ignoring case; a request that names none means the first.
        /// </summary>
        /// <param name="catalogs">The catalogs of the server.</param>
        /// <param name="name">The catalog name, or null or empty.</param>
        /// <returns>The catalog.</returns>
        /// <exception cref="StandInException">UnknownCatalog: no catalog has that name.</exception>
        public static Catalog Find(IList<Catalog> catalogs, string name)
        {
            Catalog catalog = catalogs.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) ?? catalogs[0];
            catalog.CheckName(name);
            return catalog;
        }

        /// <summary>
        /// Checks the catalog name a request gives, ignoring case; a request that gives none means this catalog.
        /// </summary>
        /// <param name="name">The catalog name, or null or empty.</param>
        /// <exception cref="StandInException">UnknownCatalog: the name is another catalog's.</exception>
        public void CheckName(string name)
        {
            if (!string.IsNullOrEmpty(name) && !string.Equals(name, Name, StringComparison.OrdinalIgnoreCase))
            {
                throw new StandInException("UnknownCatalog", "The catalog '" + name + "' does not exist.");
            }
        }

        #endregion
    }
}
