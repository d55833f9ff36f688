using System;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Event args of the drag-and-drop events of a <see cref="Infragistics.DragDrop.DragSource"/>.
	/// </summary>
	public class DragDropEventArgs : EventArgs
	{
		#region Members

		private readonly MouseEventArgs _mouseEventArgs;

		#endregion //Members

		#region Constructor

		internal DragDropEventArgs(UIElement dragSource, UIElement dropTarget, object data, MouseEventArgs mouseEventArgs)
		{
			this.DragSource = dragSource;
			this.DropTarget = dropTarget;
			this.Data = data;
			_mouseEventArgs = mouseEventArgs;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the element being dragged: the element the <see cref="Infragistics.DragDrop.DragSource"/> is attached to.
		/// </summary>
		public UIElement DragSource { get; private set; }

		/// <summary>
		/// Gets the element with a <see cref="Infragistics.DragDrop.DropTarget"/> that the event is about, or null when there is none.
		/// </summary>
		public UIElement DropTarget { get; private set; }

		/// <summary>
		/// Gets or sets the data being dragged.
		/// </summary>
		public object Data { get; set; }

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the position of the mouse pointer at the time of the event, relative to the given element.
		/// </summary>
		/// <param name="relativeTo">The element the position is measured from; null for the root of the pointer's window.</param>
		/// <returns>The pointer position.</returns>
		public Point GetPosition(UIElement relativeTo)
		{
			return _mouseEventArgs != null ? _mouseEventArgs.GetPosition(relativeTo) : Mouse.GetPosition(relativeTo);
		}

		#endregion //Methods
	}
}
