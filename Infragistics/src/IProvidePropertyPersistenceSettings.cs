using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// Implemented by objects that tell a property persistence framework how to save and load them.
	/// </summary>
	public interface IProvidePropertyPersistenceSettings
	{
		/// <summary>
		/// Gets the property paths that are neither saved nor loaded.
		/// </summary>
		List<string> PropertiesToIgnore { get; }

		/// <summary>
		/// Gets the property paths that are loaded before the others.
		/// </summary>
		List<string> PriorityProperties { get; }

		/// <summary>
		/// Called when the persisted properties have been loaded into the object.
		/// </summary>
		void FinishedLoadingPersistence();
	}
}
