/*
 * Wraps a column collection so callers can index, search and enumerate it as PivotColumnBase
 * items, with each call passed on to the wrapped collection. The constructor subscribes to the
 * wrapped collection's CollectionChanged event, and the handler turns every change into a Count
 * notification so that bindings to Count refresh.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Infragistics;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Read-only view over an ICollectionBase of columns that raises PropertyChanged for "Count"
    /// on any change of the wrapped collection.
    /// </summary>
    public class PivotColumnBaseCollection : INotifyPropertyChanged
    {
        readonly ICollectionBase _actualCollection;

        public PivotColumnBaseCollection(ICollectionBase actualCollection)
        {
            _actualCollection = actualCollection;
            // The handler stays attached for as long as the wrapper exists, so the wrapped
            // collection holds a reference to this wrapper.
            _actualCollection.CollectionChanged += ActualCollection_CollectionChanged;
        }

        public ICollectionBase ActualCollection => _actualCollection;

        public int Count => _actualCollection.Count;

        /// <summary>
        /// Gives null when the item is not a PivotColumnBase.
        /// </summary>
        public PivotColumnBase this[int index] => _actualCollection[index] as PivotColumnBase;

        public int IndexOf(PivotColumnBase item)
        {
            return _actualCollection.IndexOf(item);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Clear()
        {
            _actualCollection.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _actualCollection.GetEnumerator();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        void ActualCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event arguments are ignored, so every kind of change raises Count, even a
            // replace that leaves the count the same.
            OnPropertyChanged("Count");
        }
    }
}
