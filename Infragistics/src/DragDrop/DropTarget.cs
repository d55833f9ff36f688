using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Makes the element it is attached to (through <see cref="DragDropManager"/>) a place where dragged data can be dropped.
	/// </summary>
	/// <remarks>
	/// <para class="body">A drag reaches the target only while <see cref="IsDropTarget"/> is true and the drag source shares a channel with
	/// <see cref="DropChannels"/> (or neither has any). While a drag hovers over the target, it is outlined with <see cref="DropTargetMarkerBrush"/>.</para>
	/// </remarks>
	public class DropTarget : DependencyObject
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of the <see cref="DropTarget"/> class.
		/// </summary>
		public DropTarget()
		{
			this.DropChannels = new ObservableCollection<string>();
		}

		#endregion //Constructor

		#region IsDropTarget

		/// <summary>
		/// Identifies the <see cref="IsDropTarget"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.Register(
			"IsDropTarget", typeof(bool), typeof(DropTarget), new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets whether drops are taken. True by default.
		/// </summary>
		public bool IsDropTarget
		{
			get { return (bool)this.GetValue(IsDropTargetProperty); }
			set { this.SetValue(IsDropTargetProperty, value); }
		}

		#endregion //IsDropTarget

		#region DropTargetMarkerBrush

		/// <summary>
		/// Identifies the <see cref="DropTargetMarkerBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DropTargetMarkerBrushProperty = DependencyProperty.Register(
			"DropTargetMarkerBrush", typeof(Brush), typeof(DropTarget), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush that outlines the target while a drag hovers over it; null shows no outline.
		/// </summary>
		public Brush DropTargetMarkerBrush
		{
			get { return (Brush)this.GetValue(DropTargetMarkerBrushProperty); }
			set { this.SetValue(DropTargetMarkerBrushProperty, value); }
		}

		#endregion //DropTargetMarkerBrush

		/// <summary>
		/// Gets the channels the target takes drops from.
		/// </summary>
		public ObservableCollection<string> DropChannels { get; }
	}
}
