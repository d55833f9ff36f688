using System;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Event args for the <see cref="XamTree.CheckChanging"/> event.
	/// </summary>
	public class CheckChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the current value of the check state that the event is targeted for.
		/// </summary>
		public Nullable<bool> IsChecked { get; internal set; }
		
		/// <summary>
		/// Gets the item that the event was initiated for.
		/// </summary>
		public object Item { get; internal set; }

		/// <summary>
		/// Gets or sets whether the item is, in fact, changing.
		/// </summary>
		/// <remarks>
		/// <para class="body">This property is used to show that the change process is advancing. If the change is not cancelled, the change will be processed. If it is true,
		/// then the target <see cref="XamTreeItem"/> will not change its state at all. Default value is false.</para>
		/// </remarks>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Event args for the <see cref="XamTree.CheckChanged"/> event.
	/// </summary>
	public class CheckChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the current value of the check state that the event is targeted for.
		/// </summary>
		public Nullable<bool> IsChecked { get; internal set; }

		/// <summary>
		/// Gets the item that the event was initiated for.
		/// </summary>
		public object Item { get; internal set; }
	}

}
