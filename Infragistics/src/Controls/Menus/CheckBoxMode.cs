using System;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Flags indicating how the target item changes when an item who check states is changed.
	/// </summary>
	[Flags]
	public enum CheckBoxMode
	{
		/// <summary>
		/// The source item's check state determines the check state for its children.
		/// </summary>
		/// <remarks>
		/// <para class="body">If the source item is checked, all of its children will be checked.</para>
		/// <para class="body">If the source item is unchecked, all of its children will be unchecked.</para>
		/// </remarks>
		Manual = 0,

		/// <summary>
		/// The check state of a particular item is driven by its children.
		/// </summary>
		/// <remarks>
		/// <para class="body">If one child is checked, the parent will also be checked.</para>
		/// <para class="body">If all of the children are checked, the parent will also be checked.</para>
		/// <para class="body">If not all of the children are checked, the parent will have an Indeterminate check state.</para>
		/// <para class="body">If none of the children are checked, the parent will be unchecked.</para>
		/// </remarks>
		Auto = 1,
	}
}
