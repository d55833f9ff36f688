/*
 * Carries the drag source, the target dropped on, the data and the mouse event; any data a Drop
 * handler sets is what DragEnd then reports.
 */
using System.Windows;
using System.Windows.Input;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Event args of <see cref="DragSource.Drop"/>.
	/// </summary>
	public class DropEventArgs : DragDropEventArgs
	{
		/// <summary>
		/// Internal, so only DragSource creates these, once per drop over its current target.
		/// </summary>
		internal DropEventArgs(UIElement dragSource, UIElement dropTarget, object data, MouseEventArgs mouseEventArgs)
			: base(dragSource, dropTarget, data, mouseEventArgs)
		{
		}
	}
}
