using System.Collections.Generic;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a node of the metadata tree: a cube, dimension, hierarchy, level, measure or group,
    /// with its child nodes.
    /// </summary>
    public class HierarchicalItem
    {
        #region Fields

        private readonly List<HierarchicalItem> _items = new List<HierarchicalItem>();

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalItem"/> class.
        /// </summary>
        /// <param name="itemType">The kind of element the item stands for.</param>
        /// <param name="dataObject">The element the item stands for.</param>
        public HierarchicalItem(ItemTypes itemType, object dataObject)
        {
            ItemType = itemType;
            DataObject = dataObject;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the kind of element the item stands for.
        /// </summary>
        public ItemTypes ItemType { get; private set; }

        /// <summary>
        /// Gets the element the item stands for.
        /// </summary>
        public object DataObject { get; private set; }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        public IList<HierarchicalItem> Items
        {
            get
            {
                return _items;
            }
        }

        #endregion Properties
    }
}
