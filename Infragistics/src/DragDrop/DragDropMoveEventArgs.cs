using System.Windows;
using System.Windows.Input;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Event args of <see cref="DragSource.DragOver"/>: a handler can say what a drop at the pointer would do.
	/// </summary>
	public class DragDropMoveEventArgs : DragDropEventArgs
	{
		internal DragDropMoveEventArgs(UIElement dragSource, UIElement dropTarget, object data, MouseEventArgs mouseEventArgs, OperationType? operationType)
			: base(dragSource, dropTarget, data, mouseEventArgs)
		{
			this.OperationType = operationType;
		}

		/// <summary>
		/// Gets or sets what a drop at the pointer would do; <see cref="Infragistics.DragDrop.OperationType.DropNotAllowed"/> shows the
		/// "no drop" cursor, and null the default one.
		/// </summary>
		public OperationType? OperationType { get; set; }
	}
}
