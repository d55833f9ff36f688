namespace Infragistics
{
	/// <summary>
	/// Visibility of an element, with a state that hides it but keeps its space.
	/// </summary>
	public enum ExtendedVisibility
	{
		/// <summary>
		/// The element is shown.
		/// </summary>
		Visible,

		/// <summary>
		/// The element is not shown and takes no space.
		/// </summary>
		Collapsed,

		/// <summary>
		/// The element is not shown and cannot be hit, but keeps its space.
		/// </summary>
		Hidden,
	}
}
