// Stand-in for the XMLA server: a dimension of the stand-in's cube model.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A cube dimension and its hierarchies.
    /// </summary>
    public sealed class Dimension
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Dimension"/> class.
        /// </summary>
        /// <param name="name">The dimension name; the unique name is the bracketed name.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="type">The OLE DB for OLAP dimension type (2 is the measures dimension, 3 other, 8 products).</param>
        public Dimension(string name, string caption, int type)
        {
            Name = name;
            UniqueName = "[" + name + "]";
            Caption = caption;
            Type = type;
            Hierarchies = new List<Hierarchy>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the unique name, e.g. [Product].
        /// </summary>
        public string UniqueName { get; private set; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the OLE DB for OLAP dimension type.
        /// </summary>
        public int Type { get; private set; }

        /// <summary>
        /// Gets whether this is the measures dimension.
        /// </summary>
        public bool IsMeasures
        {
            get { return Type == 2; }
        }

        /// <summary>
        /// Gets the hierarchies.
        /// </summary>
        public List<Hierarchy> Hierarchies { get; private set; }

        #endregion
    }
}
