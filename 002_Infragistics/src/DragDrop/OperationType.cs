namespace Infragistics.DragDrop
{
	/// <summary>
	/// What a drop at the current position would do; a drag-over handler sets it to change the cursor.
	/// </summary>
	public enum OperationType
	{
		/// <summary>
		/// The dragged data would be copied to the drop target.
		/// </summary>
		Copy,

		/// <summary>
		/// The dragged data would be moved to the drop target.
		/// </summary>
		Move,

		/// <summary>
		/// A drop is not allowed here.
		/// </summary>
		DropNotAllowed,
	}
}
