/*
 * An attached property records an owner object on a visual element. A lookup then walks up the
 * visual tree from any element until it finds one whose recorded owner has the wanted type. This
 * lets elements deep inside templates, such as drop targets, tree items and buttons, reach the
 * pivot view model or combo box that hosts them.
 */
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents an object used to keep the TemplatedParent property for specified visual element.
    /// </summary>
    public static class TemplatedParentHelper
    {
        #region TemplatedParent

        /// <summary>
        /// Identifies the <see cref="TemplatedParent"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TemplatedParentProperty =
            DependencyProperty.RegisterAttached(
                "TemplatedParent", typeof(object), typeof(TemplatedParentHelper),
                null);

        /// <summary>
        /// Gets the TemplatedParent object.
        /// </summary>
        /// <param name="obj">The <see cref="DependencyObject"/>.</param>
        /// <returns>The <see cref="TemplatedParent"/>.</returns>
		public static object GetTemplatedParent(DependencyObject obj)
        {
            // Returns null when the property was never set on this element.
            return obj.GetValue(TemplatedParentProperty);
        }

        /// <summary>
        /// Sets the TemplatedParent object..
        /// </summary>
        /// <param name="obj">The <see cref="DependencyObject"/>.</param>
        /// <param name="value">The TemplatedParent.</param>
		public static void SetTemplatedParent(DependencyObject obj, object value)
        {
            obj.SetValue(TemplatedParentProperty, value);
        }

        /// <summary>
        /// Gets the templated parent instance in the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the parent.</typeparam>
        /// <param name="parentPart">The parent part.</param>
        /// <returns>The instance of the parent.</returns>
        public static T GetTemplatedParentInstance<T>(DependencyObject parentPart) where T : class
        {
            // The walk starts with the element itself, so a value recorded on parentPart wins
            // before any ancestor is examined.
            while (parentPart != null)
            {
                // The as-cast skips an owner of another type and keeps walking; the first match
                // wins, so with nested hosts the innermost one is returned.
                var instance = GetTemplatedParent(parentPart) as T;

                if (instance != null)
                {
                    return instance;
                }

                // GetParent returns null at the root, which ends the loop; an element not yet in a
                // visual tree can only match on its own value.
                parentPart = VisualTreeHelper.GetParent(parentPart);
            }

            // Null means no element up to the root had an owner of type T, and callers have to
            // check for it.
            return null;
        }

        #endregion
    }
}
