using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>
	/// An element that <see cref="Infragistics.RecyclingManager.Manager"/> lends to recycling containers.
	/// </summary>
	public interface IRecyclableElement
	{
		/// <summary>
		/// Gets or sets whether the element must not go back to the pool yet; when its release sets it, the manager keeps it out of the pool.
		/// </summary>
		bool DelayRecycling { get; set; }

		/// <summary>
		/// Gets or sets the panel whose pool the element belongs to; set by the manager.
		/// </summary>
		Panel OwnerPanel { get; set; }
	}
}
