using System.Collections;
using System.Collections.Specialized;

namespace Infragistics
{
	/// <summary>
	/// A list that tells of its changes, seen without its item type; implemented by <see cref="Infragistics.Collections.CollectionBase{T}"/>.
	/// </summary>
	public interface ICollectionBase : IList, INotifyCollectionChanged
	{
	}
}
