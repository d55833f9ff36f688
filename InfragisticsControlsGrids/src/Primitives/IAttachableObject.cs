/*
 * Contract for an object that attaches to and detaches from a DependencyObject, exposed as
 * AssociatedObject.
 */
using System.Windows;

namespace Infragistics.Controls.Grids.Primitives
{
    public interface IAttachableObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }
}
