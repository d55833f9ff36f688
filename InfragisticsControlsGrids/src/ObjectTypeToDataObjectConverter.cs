using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represent a converter from PivotField.ObjectType to 
    /// PivotField.DataObject.
    /// </summary>
    public class ObjectTypeToDataObjectConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Converts given value to a value usable in the UI.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">Type which the value should be converted to.</param>
        /// <param name="parameter">Custom parameter (not used).</param>
        /// <param name="culture">Cultural info (not used).</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Infragistics.Olap.HierarchicalItem hierarchicalItem = value as Infragistics.Olap.HierarchicalItem;
            if (hierarchicalItem != null)
            {
                // A dimension maps to its first hierarchy, a measure to its deepest first
                // descendant, and every other item type to its own DataObject.
                switch (hierarchicalItem.ItemType)
                {
                    case ItemTypes.Dimension:
                        Dimension dimension = (Dimension)hierarchicalItem.DataObject;
                        // Assumes the dimension has at least one hierarchy; an empty collection
                        // throws here.
                        return dimension.Hierarchies[0];
                    case ItemTypes.Measure:
                        // Follows the first child down until a leaf is reached, so a measure node
                        // with nested children yields the DataObject of its first leaf.
                        while (hierarchicalItem.Items.Count > 0)
                            hierarchicalItem = hierarchicalItem.Items[0];
                        return hierarchicalItem.DataObject;
                    default:
                        return hierarchicalItem.DataObject;
                }
            }
            else
            {
                // UnsetValue tells the binding to use its fallback value instead of showing null.
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Converts back a value from the UI to a value usable in code.
        /// </summary>
        /// <param name="value">Value to convert back.</param>
        /// <param name="targetType">Type which the value should be converted to.</param>
        /// <param name="parameter">Custom parameter (not used).</param>
        /// <param name="culture">Cultural info (not used).</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; writing back has no effect.
            return DependencyProperty.UnsetValue;
        }
        #endregion
    }
}
