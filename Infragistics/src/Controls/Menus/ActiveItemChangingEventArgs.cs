using System;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Event args for the active item changing events.
	/// </summary>
	public class ActiveItemChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the old item. Can be null if no tree item was previously active.
		/// </summary>
		/// <remarks>
		/// <para class="body"><see cref="XamTreeItem"/> instances do not have the capability to keep track of whether they are currently active
		/// or not. Therefore it is up the items arguments on the event to provide the info as to what the old items was. This is
		/// the item is stored within the XamTree and was active prior to the event.</para>
		/// </remarks>
		public object OldItem { get; internal set; }

		/// <summary>
		/// Gets the new item.
		/// </summary>
		/// <remarks>
		/// <para class="body">This is the used in the eventing process to get and idea as to what is changing. If the event is cancelled then
		/// these will remain the same.</para>
		/// </remarks>
		public object NewItem { get; internal set; }

		/// <summary>
		/// Gets or sets whether the change operation should be cancelled.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If this property is set to true in the event the active item of the tree will not change.
		/// This allows the developer an opportunity to cancel the change operation due to whatever logic they need to apply in the event.
		/// </para>
		/// </remarks>
		public bool Cancel { get; set; }
	}
}
