using System;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Specifies the type of selection that is currently in effect for the tree.
	/// </summary>
	public enum ItemSelectionType
	{
		/// <summary>
		/// Only one tree item can be selected at a time.
		/// </summary>
		Single,

		/// <summary>
		/// Multiple items can be selected at a time.
		/// </summary>
		Extended,

		/// <summary>
		/// No selection is allowed in the tree.
		/// </summary>
		None,
	}
}
