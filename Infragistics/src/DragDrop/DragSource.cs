using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Makes the element it is attached to (through <see cref="DragDropManager"/>) draggable onto drop targets.
	/// </summary>
	/// <remarks>
	/// <para class="body">Pressing the left button on the element and moving past the system drag distance raises <see cref="DragStart"/>,
	/// whose handlers can set the dragged data and the <see cref="DragChannels"/>, or cancel. While the drag runs, the element under the
	/// pointer whose <see cref="DropTarget"/> shares a channel becomes the current target: <see cref="DragEnter"/> (cancellable),
	/// <see cref="DragOver"/> on each move and <see cref="DragLeave"/> when the pointer leaves it. Releasing the button over a target raises
	/// <see cref="Drop"/>; <see cref="DragEnd"/> ends every drag, with the target dropped on or none.</para>
	/// </remarks>
	public class DragSource : DependencyObject
	{
		#region Members

		private bool _isMouseDown;
		private bool _isDragging;
		private Point _mouseDownPosition;
		private object _data;
		private UIElement _currentTarget;
		private UIElement _refusedTarget;
		private MouseEventArgs _lastMouseEventArgs;
		private OperationType? _operationType;
		private DropTargetMarkerAdorner _marker;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates an instance of the <see cref="DragSource"/> class.
		/// </summary>
		public DragSource()
		{
			this.DragChannels = new ObservableCollection<string>();
		}

		#endregion //Constructor

		#region Properties

		#region IsDraggable

		/// <summary>
		/// Identifies the <see cref="IsDraggable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDraggableProperty = DependencyProperty.Register(
			"IsDraggable", typeof(bool), typeof(DragSource), new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets whether the element can be dragged. True by default.
		/// </summary>
		public bool IsDraggable
		{
			get { return (bool)this.GetValue(IsDraggableProperty); }
			set { this.SetValue(IsDraggableProperty, value); }
		}

		#endregion //IsDraggable

		/// <summary>
		/// Gets the channels of the drag; it reaches only the drop targets that take one of them.
		/// </summary>
		public ObservableCollection<string> DragChannels { get; }

		/// <summary>
		/// Gets the element the drag source is attached to.
		/// </summary>
		public UIElement AssociatedObject { get; private set; }

		#endregion //Properties

		#region Events

		/// <summary>
		/// Occurs when a drag is about to start; it can be cancelled, and its handlers can set the dragged data.
		/// </summary>
		public event EventHandler<DragDropStartEventArgs> DragStart;

		/// <summary>
		/// Occurs when the drag enters a drop target; cancelling it refuses the target.
		/// </summary>
		public event EventHandler<DragDropCancelEventArgs> DragEnter;

		/// <summary>
		/// Occurs when the pointer moves over the current drop target.
		/// </summary>
		public event EventHandler<DragDropMoveEventArgs> DragOver;

		/// <summary>
		/// Occurs when the drag leaves the current drop target.
		/// </summary>
		public event EventHandler<DragDropEventArgs> DragLeave;

		/// <summary>
		/// Occurs when the data is dropped on the current drop target.
		/// </summary>
		public event EventHandler<DropEventArgs> Drop;

		/// <summary>
		/// Occurs when the drag ends, dropped or not.
		/// </summary>
		public event EventHandler<DragDropEventArgs> DragEnd;

		#endregion //Events

		#region Internal Methods

		internal void Attach(UIElement element)
		{
			this.AssociatedObject = element;
			element.MouseLeftButtonDown += this.Element_MouseLeftButtonDown;
			element.MouseMove += this.Element_MouseMove;
			element.MouseLeftButtonUp += this.Element_MouseLeftButtonUp;
			element.LostMouseCapture += this.Element_LostMouseCapture;
		}

		internal void Detach()
		{
			UIElement element = this.AssociatedObject;
			if (element == null)
			{
				return;
			}

			if (_isDragging)
			{
				this.EndDrag(false);
			}

			element.MouseLeftButtonDown -= this.Element_MouseLeftButtonDown;
			element.MouseMove -= this.Element_MouseMove;
			element.MouseLeftButtonUp -= this.Element_MouseLeftButtonUp;
			element.LostMouseCapture -= this.Element_LostMouseCapture;
			this.AssociatedObject = null;
		}

		/// <summary>
		/// Finds the target under the last pointer position again, and redraws the outline.
		/// </summary>
		internal void RefreshDrag()
		{
			if (_isDragging && _lastMouseEventArgs != null)
			{
				this.MoveDrag(_lastMouseEventArgs);
				if (_marker != null)
				{
					_marker.InvalidateVisual();
				}
			}
		}

		#endregion //Internal Methods

		#region Private Methods

		private void Element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.IsDraggable && !_isDragging)
			{
				_isMouseDown = true;
				_mouseDownPosition = e.GetPosition(this.AssociatedObject);
			}
		}

		private void Element_MouseMove(object sender, MouseEventArgs e)
		{
			if (_isDragging)
			{
				this.MoveDrag(e);
				return;
			}

			if (_isMouseDown)
			{
				if (e.LeftButton != MouseButtonState.Pressed)
				{
					_isMouseDown = false;
					return;
				}

				Vector moved = e.GetPosition(this.AssociatedObject) - _mouseDownPosition;
				if (Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance)
				{
					_isMouseDown = false;
					this.StartDrag(e);
				}
			}
		}

		private void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_isMouseDown = false;
			if (_isDragging)
			{
				_lastMouseEventArgs = e;
				this.EndDrag(true);
				e.Handled = true;
			}
		}

		private void Element_LostMouseCapture(object sender, MouseEventArgs e)
		{
			// The element loses the capture while dragging only when something else took it: the drag is cancelled.
			// A child that loses its own capture to the element does not count.
			if (_isDragging && e.OriginalSource == this.AssociatedObject)
			{
				this.EndDrag(false);
			}
		}

		private void StartDrag(MouseEventArgs e)
		{
			DragDropStartEventArgs args = new DragDropStartEventArgs(this.AssociatedObject, null, e);
			if (this.DragStart != null)
			{
				this.DragStart(this, args);
			}

			if (args.Cancel || this.AssociatedObject == null)
			{
				return;
			}

			_data = args.Data;
			_currentTarget = null;
			_refusedTarget = null;
			_operationType = null;
			_isDragging = true;
			DragDropManager.ActiveDragSource = this;
			this.AssociatedObject.CaptureMouse();
			this.MoveDrag(e);
		}

		private void MoveDrag(MouseEventArgs e)
		{
			_lastMouseEventArgs = e;
			UIElement target = DragDropManager.FindDropTarget(this, e);

			if (target != _currentTarget)
			{
				if (_currentTarget != null)
				{
					this.LeaveTarget(e);
				}

				if (target != null && target == _refusedTarget)
				{
					target = null;
				}

				if (target != null)
				{
					DragDropCancelEventArgs enterArgs = new DragDropCancelEventArgs(this.AssociatedObject, target, _data, e);
					if (this.DragEnter != null)
					{
						this.DragEnter(this, enterArgs);
					}

					_data = enterArgs.Data;
					if (enterArgs.Cancel)
					{
						_refusedTarget = target;
						target = null;
					}
					else
					{
						_refusedTarget = null;
						_currentTarget = target;
						this.ShowMarker(target);
					}
				}
			}

			if (_currentTarget != null)
			{
				DragDropMoveEventArgs overArgs = new DragDropMoveEventArgs(this.AssociatedObject, _currentTarget, _data, e, _operationType);
				if (this.DragOver != null)
				{
					this.DragOver(this, overArgs);
				}

				_data = overArgs.Data;
				_operationType = overArgs.OperationType;
			}

			Mouse.OverrideCursor = _currentTarget == null || _operationType == OperationType.DropNotAllowed ? Cursors.No : Cursors.Hand;
		}

		private void LeaveTarget(MouseEventArgs e)
		{
			UIElement target = _currentTarget;
			_currentTarget = null;
			_operationType = null;
			this.HideMarker();

			if (this.DragLeave != null)
			{
				this.DragLeave(this, new DragDropEventArgs(this.AssociatedObject, target, _data, e));
			}
		}

		/// <summary>
		/// Ends the drag: a drop over the current target raises <see cref="Drop"/>; a cancelled drag first leaves its target.
		/// </summary>
		private void EndDrag(bool drop)
		{
			_isDragging = false;
			DragDropManager.ActiveDragSource = null;
			Mouse.OverrideCursor = null;
			this.HideMarker();

			UIElement element = this.AssociatedObject;
			if (element.IsMouseCaptured)
			{
				element.ReleaseMouseCapture();
			}

			MouseEventArgs e = _lastMouseEventArgs;
			UIElement droppedOn = null;
			if (_currentTarget != null)
			{
				if (drop)
				{
					// OperationType only changes the cursor: a drop over the delete area, for example, still reaches the handlers.
					droppedOn = _currentTarget;
					DropEventArgs dropArgs = new DropEventArgs(element, droppedOn, _data, e);
					if (this.Drop != null)
					{
						this.Drop(this, dropArgs);
					}

					_data = dropArgs.Data;
				}
				else
				{
					this.LeaveTarget(e);
				}
			}

			_currentTarget = null;
			_refusedTarget = null;
			_lastMouseEventArgs = null;

			if (this.DragEnd != null)
			{
				this.DragEnd(this, new DragDropEventArgs(element, droppedOn, _data, e));
			}

			_data = null;
		}

		private void ShowMarker(UIElement target)
		{
			DropTarget dropTarget = DragDropManager.GetDropTarget(target);
			if (dropTarget == null || dropTarget.DropTargetMarkerBrush == null)
			{
				return;
			}

			AdornerLayer layer = AdornerLayer.GetAdornerLayer(target);
			if (layer != null)
			{
				_marker = new DropTargetMarkerAdorner(target, dropTarget.DropTargetMarkerBrush);
				layer.Add(_marker);
			}
		}

		private void HideMarker()
		{
			if (_marker != null)
			{
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(_marker.AdornedElement);
				if (layer != null)
				{
					layer.Remove(_marker);
				}

				_marker = null;
			}
		}

		#endregion //Private Methods
	}
}
