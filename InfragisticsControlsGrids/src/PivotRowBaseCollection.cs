/*
 * Gives an untyped row collection a bindable surface. Count, the indexer, IndexOf, Clear and
 * enumeration all pass straight to the wrapped collection. Each CollectionChanged from the wrapped
 * collection is raised again as a PropertyChanged for Count, so listeners learn of count changes.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Infragistics;

namespace Infragistics.Controls.Grids
{
    public class PivotRowBaseCollection : INotifyPropertyChanged
    {
        readonly ICollectionBase _actualCollection;

        public PivotRowBaseCollection(ICollectionBase actualCollection)
        {
            _actualCollection = actualCollection;
            _actualCollection.CollectionChanged += ActualCollection_CollectionChanged;
        }

        public ICollectionBase ActualCollection => _actualCollection;


        public int Count => _actualCollection.Count;

        /// <summary>
        /// The as cast returns null for an item that is not a PivotRowBase, rather than throwing.
        /// </summary>
        public PivotRowBase this[int index] => _actualCollection[index] as PivotRowBase;

        public int IndexOf(PivotRowBase item)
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
            // This is raised for every kind of change, including ones such as a replace that leave
            // the count unchanged.
            OnPropertyChanged("Count");
        }
    }
}
