/*
 * An attached property lets an element carry one ModifyCollectionInfo describing a pending change
 * to the pivot layout: which area, which position, which action and which items. The drop handler
 * reuses the instance attached to its drag source, or creates and attaches one, fills it, and
 * hands it to the view model. After a delete drop, the drag-end handler clears it.
 */
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Type is holder for different types of collection modification.
    /// Based on this type changes in the ViewModel and DimensionsCollection is actualated.
    /// </summary>
    internal static class PivotCollectionModifier
    {
        /// <summary>
        /// Identifies the CollectionInfo attached property.
        /// </summary>
        public static readonly DependencyProperty CollectionInfoProperty = DependencyProperty.RegisterAttached(
            "CollectionInfo", 
            typeof(ModifyCollectionInfo), 
            typeof(PivotCollectionModifier), 
            null);

        /// <summary>
        /// Returns null when nothing has been attached; the drop handler uses that to decide
        /// whether to create and attach a new instance.
        /// </summary>
        public static ModifyCollectionInfo GetCollectionInfo(DependencyObject obj)
        {
            return (ModifyCollectionInfo)obj.GetValue(CollectionInfoProperty);
        }

        public static void SetCollectionInfo(DependencyObject obj, ModifyCollectionInfo value)
        {
            obj.SetValue(CollectionInfoProperty, value);
        }
    }

    /// <summary>
    /// Hold information needed for collection modification.
    /// </summary>
    public class ModifyCollectionInfo
    {
        #region Private Fields

        /// <summary>
        /// Created on first access to Items, so an info object that never receives items allocates
        /// no list.
        /// </summary>
        private Collection<object> _items;

        #endregion // Private Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the zero-based index at which element should be inserted.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the type of the grid part which should be modified
        /// </summary>
        public PivotPartType PivotPartType { get; set; }

        /// <summary>
        /// Gets or sets the type of the change action which should be done (Add new item/clear item/)
        /// </summary>
        /// <value>The type of the change action.</value>
        public NeedChangeAction ChangeAction { get; set; }

        /// <summary>
        /// Gets an collection which instances should be inserted
        /// </summary>
        public ICollection<object> Items
        {
            get
            {
                // Because of this lazy creation, Items never returns null. A reused instance keeps
                // its old items, so callers must clear them, as the drop handler does before each
                // drop.
                if (_items == null)
                {
                    _items = new Collection<object>();
                }

                return _items;
            }
        }

        #endregion // Public Properties
    }
}
