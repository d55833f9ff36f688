using System.Windows;
using System.Windows.Input;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Event args of a drag-and-drop event that a handler can cancel.
	/// </summary>
	public class DragDropCancelEventArgs : DragDropEventArgs
	{
		internal DragDropCancelEventArgs(UIElement dragSource, UIElement dropTarget, object data, MouseEventArgs mouseEventArgs)
			: base(dragSource, dropTarget, data, mouseEventArgs)
		{
		}

		/// <summary>
		/// Gets or sets whether the operation is cancelled: a cancelled start does not drag, and a cancelled enter does not take the target.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
