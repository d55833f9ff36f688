using System.Windows;
using System.Windows.Input;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Event args of <see cref="DragSource.DragStart"/>: a handler can set the <see cref="DragDropEventArgs.Data"/> that is dragged,
	/// or cancel the drag.
	/// </summary>
	public class DragDropStartEventArgs : DragDropCancelEventArgs
	{
		internal DragDropStartEventArgs(UIElement dragSource, object data, MouseEventArgs mouseEventArgs)
			: base(dragSource, null, data, mouseEventArgs)
		{
		}
	}
}
