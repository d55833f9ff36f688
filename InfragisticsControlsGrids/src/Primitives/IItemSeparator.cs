/*
 * Contract for a separator shown in a parent control at a mouse position, drawn from
 * SeparatorTemplate, exposing DropIndex.
 */
using System.Windows;
using System.ComponentModel;

namespace Infragistics.Controls.Grids.Primitives
{
   public interface IItemSeparator : INotifyPropertyChanged
    {
        void Show(FrameworkElement parentControl, Point mousePosition);
        void Hide();
        DataTemplate SeparatorTemplate { get; set; }
        int DropIndex { get; }
    }
}
