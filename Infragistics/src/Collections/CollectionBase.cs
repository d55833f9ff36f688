using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Infragistics.Collections
{
	/// <summary>
	/// Base class for the library's lists: the items are kept by index and may be filled lazily.
	/// </summary>
	/// <remarks>
	/// <para class="body">Every read and change goes through protected virtual hooks (<see cref="GetItem"/>, <see cref="GetCount"/>,
	/// <see cref="AddItem"/>, <see cref="InsertItem"/>, <see cref="RemoveItem"/>, <see cref="ReplaceItem"/>, <see cref="ResetItems"/>),
	/// so a derived list can create its items on first access and report a count of its own. A slot that was never filled reads as
	/// the default value, and <see cref="AddItemSilently"/> stores an item at any index without telling of it. The changes made
	/// through the hooks raise <see cref="CollectionChanged"/>.</para>
	/// </remarks>
	/// <typeparam name="T">The item type.</typeparam>
	public abstract class CollectionBase<T> : IList<T>, ICollectionBase, IDisposable
	{
		#region Members

		private readonly List<T> _items = new List<T>();

		#endregion //Members

		#region Properties

		/// <summary>
		/// Gets the stored items, including the empty slots left by <see cref="AddItemSilently"/>.
		/// </summary>
		protected IList<T> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Gets the number of items, as given by <see cref="GetCount"/>.
		/// </summary>
		public int Count
		{
			get { return this.GetCount(); }
		}

		/// <summary>
		/// Gets or sets the item at the given index. Reading goes through <see cref="GetItem"/>, writing through <see cref="ReplaceItem"/>.
		/// </summary>
		public T this[int index]
		{
			get { return this.GetItem(index); }
			set { this.ReplaceItem(index, value); }
		}

		/// <summary>
		/// Gets whether the list is read only; it is not.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion //Properties

		#region Protected Virtual Hooks

		/// <summary>
		/// Returns the item at the index, or the default value for a slot never filled.
		/// </summary>
		protected virtual T GetItem(int index)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			return index < _items.Count ? _items[index] : default(T);
		}

		/// <summary>
		/// Returns the number of items; by default the number of stored slots.
		/// </summary>
		protected virtual int GetCount()
		{
			return _items.Count;
		}

		/// <summary>
		/// Adds an item at the index and tells of it.
		/// </summary>
		protected virtual void AddItem(int index, T item)
		{
			this.InsertStored(index, item);
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		/// <summary>
		/// Inserts an item at the index and tells of it.
		/// </summary>
		protected virtual void InsertItem(int index, T item)
		{
			this.InsertStored(index, item);
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		/// <summary>
		/// Removes the item at the index and tells of it.
		/// </summary>
		/// <returns>False if no item is stored at the index.</returns>
		protected virtual bool RemoveItem(int index)
		{
			if (index < 0 || index >= _items.Count)
			{
				return false;
			}

			T item = _items[index];
			_items.RemoveAt(index);
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			return true;
		}

		/// <summary>
		/// Replaces the item at the index and tells of it.
		/// </summary>
		protected virtual void ReplaceItem(int index, T newItem)
		{
			if (index < 0 || index >= _items.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			T oldItem = _items[index];
			_items[index] = newItem;
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index));
		}

		/// <summary>
		/// Removes every item and tells of it.
		/// </summary>
		protected virtual void ResetItems()
		{
			_items.Clear();
			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			NotifyCollectionChangedEventHandler handler = this.CollectionChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion //Protected Virtual Hooks

		#region Protected Methods

		/// <summary>
		/// Stores an item at the index without telling of it; slots up to the index are filled with the default value.
		/// </summary>
		protected void AddItemSilently(int index, T item)
		{
			while (_items.Count <= index)
			{
				_items.Add(default(T));
			}

			_items[index] = item;
		}

		#endregion //Protected Methods

		#region Public Methods

		/// <summary>
		/// Adds an item at the end.
		/// </summary>
		public void Add(T item)
		{
			this.AddItem(this.Count, item);
		}

		/// <summary>
		/// Inserts an item at the index.
		/// </summary>
		public void Insert(int index, T item)
		{
			this.InsertItem(index, item);
		}

		/// <summary>
		/// Removes the item, if it is in the list.
		/// </summary>
		/// <returns>True if the item was removed.</returns>
		public bool Remove(T item)
		{
			int index = this.IndexOf(item);
			return index >= 0 && this.RemoveItem(index);
		}

		/// <summary>
		/// Removes the item at the index.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.RemoveItem(index);
		}

		/// <summary>
		/// Removes every item.
		/// </summary>
		public virtual void Clear()
		{
			this.ResetItems();
		}

		/// <summary>
		/// Returns the index the item is stored at, or -1.
		/// </summary>
		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}

		/// <summary>
		/// Returns whether the item is stored in the list.
		/// </summary>
		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		/// <summary>
		/// Copies the items, read through <see cref="GetItem"/>, into the array.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array[arrayIndex + i] = this.GetItem(i);
			}
		}

		/// <summary>
		/// Enumerates the items by index, reading each through <see cref="GetItem"/>.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
			{
				yield return this.GetItem(i);
			}
		}

		/// <summary>
		/// Lets go of the stored items and of the change listeners.
		/// </summary>
		public void Dispose()
		{
			_items.Clear();
			this.CollectionChanged = null;
		}

		#endregion //Public Methods

		#region Private

		private void InsertStored(int index, T item)
		{
			if (index > _items.Count)
			{
				this.AddItemSilently(index, item);
			}
			else
			{
				_items.Insert(index, item);
			}
		}

		#endregion //Private

		#region Events

		/// <summary>
		/// Occurs when items are added, removed, replaced or cleared.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion //Events

		#region IList Members

		object IList.this[int index]
		{
			get { return this.GetItem(index); }
			set { this.ReplaceItem(index, (T)value); }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		int IList.Add(object value)
		{
			int index = this.Count;
			this.AddItem(index, (T)value);
			return index;
		}

		bool IList.Contains(object value)
		{
			return value is T && this.Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return value is T ? this.IndexOf((T)value) : -1;
		}

		void IList.Insert(int index, object value)
		{
			this.InsertItem(index, (T)value);
		}

		void IList.Remove(object value)
		{
			if (value is T)
			{
				this.Remove((T)value);
			}
		}

		#endregion //IList Members

		#region ICollection Members

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this.GetItem(i), index + i);
			}
		}

		#endregion //ICollection Members

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //IEnumerable Members
	}
}
