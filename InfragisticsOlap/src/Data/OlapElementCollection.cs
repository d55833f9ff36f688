using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// A read-only collection of OLAP elements, looked up by index or by unique name. It is a view of
    /// the list it is built on, so it shows later changes of that list.
    /// </summary>
    /// <typeparam name="T">The type of the elements.</typeparam>
    public class OlapElementCollection<T> : ReadOnlyCollection<T> where T : IOlapElement
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapElementCollection{T}"/> class.
        /// </summary>
        /// <param name="list">The list of elements the collection shows.</param>
        public OlapElementCollection(IList<T> list)
            : base(list)
        {
        }

        #endregion Ctors

        #region Indexers

        /// <summary>
        /// Gets the first element with the given unique name.
        /// </summary>
        /// <param name="uniqueName">The unique name of the element.</param>
        /// <returns>The element, or null when the collection has none with that unique name.</returns>
        public T this[string uniqueName]
        {
            get
            {
                foreach (T element in this.Items)
                {
                    if (element != null && element.UniqueName == uniqueName)
                    {
                        return element;
                    }
                }

                return default(T);
            }
        }

        #endregion Indexers
    }
}
