namespace Infragistics.DragDrop
{
	/// <summary>
	/// What a drop at the current position would do; a drag-over handler sets it to change the cursor.
	/// </summary>
	public enum OperationType
	{
		/// <summary>
		/// A drop is not allowed here.
		/// </summary>
		DropNotAllowed,
	}
}
