using System;
using System.Linq;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Event args for the expansion related events.
	/// </summary>
	public class ExpansionChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the boolean indicating whether the expansion is going to be true or false.
		/// </summary>
		/// <remarks>
		/// <para class="body">This parameter of the event determines if the operation about to be performed is to expand or collapse a specific
		/// <see cref="XamTreeItem"/>. If this is true then it is an expansion operation. If this is false then it is a collapse operation. On a cancel,
		/// nothing will happen.</para>
		/// </remarks>
		public bool IsExpanded { get; internal set; }

		/// <summary>
		/// Gets the item that is causing the event.
		/// </summary>
		/// <remarks>
		/// <para class="body">This can either be a <see cref="XamTreeItem"/> or an item from the <see cref="XamTree"/> data source.</para>
		/// </remarks>
		public object SourceItem { get; internal set; }

		/// <summary>
		/// Gets or sets whether the expansion should be continued.
		/// </summary>
		/// <remarks>
		/// <para class="body">The developer can cancel the operation using this parameter if they set it to true.
		/// If this is set to true then the operation, be it an expand or a collapse, will not be completed
		/// when the event finishes.</para>
		/// </remarks>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Event args for the post expanding related events.
	/// </summary>
	public class ExpansionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the boolean indicating whether the expansion is true or false.
		/// </summary>
		/// <remarks>
		/// <para class="body">This parameter of the event determines if the completed operation was an expansion or a collapse. If this is true then it is an
		/// expansion operation that was just completed. If this is false then it is a collapse operation.</para>
		/// </remarks>
		public bool IsExpanded { get; internal set; }

		/// <summary>
		/// Gets the item that is causing the event.
		/// </summary>
		/// <remarks>
		/// <para class="body">This can either be a <see cref="XamTreeItem"/> or an item from the <see cref="XamTree"/> data source.</para>
		/// </remarks>
		public object SourceItem { get; internal set; }
	}
}
