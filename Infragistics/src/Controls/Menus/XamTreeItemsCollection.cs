using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// A collection of <see cref="XamTreeItem"/>s used by <see cref="XamTree"/> and <see cref="XamTreeItem"/>.
	/// </summary>
	/// <remarks>This is a custom collection that returns a <see cref="XamTreeItem"/> for each item of the owning <see cref="XamTreeItem"/> or <see cref="XamTree"/>.
	/// When no container has been generated for an item yet, the indexer creates a temporary <see cref="XamTreeItem"/> and prepares it for that item.</remarks>
	public class XamTreeItemsCollection : IEnumerable<XamTreeItem>
	{
		#region Fields

		private XamTree _tree;
		private XamTreeItem _owner;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Constructor taking the <see cref="XamTree"/> and the owning <see cref="XamTreeItem"/>.
		/// </summary>
		/// <param name="tree">The tree the collection belongs to.</param>
		/// <param name="owner">The owning tree item, or null for the root items of the tree.</param>
		public XamTreeItemsCollection(XamTree tree, XamTreeItem owner)
		{
			_tree = tree;
			_owner = owner;
		}

		#endregion //Constructors

		#region Properties

		#region Tree

		internal XamTree Tree
		{
			get
			{
				return _tree;
			}
			set
			{
				_tree = value;
			}
		} 

		#endregion //Tree

		#region Indexer

		/// <summary>
		/// Indexer for the collection.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The tree item at the index, or null if the index is past the end.</returns>
		public XamTreeItem this[int index]
		{
			get
			{
				// A null owner means this collection holds the tree's root items.
				ItemsControl currentHost = _owner ?? (ItemsControl)_tree;

				// Only the upper bound is checked; a negative index reaches Items and throws
				// there.
				if (currentHost.Items.Count <= index)
					return null;

				object containerItem = currentHost.Items[index];
				// Returns the realized container when one exists, and such a container is returned
				// unchanged.
				XamTreeItem resolvedItem = _tree.ResolveItem(containerItem);

				if (resolvedItem == null)
				{
					Panel itemItemsPanel = _tree.ResolveItemItemsPanel(_owner);
					// With no container mapped, the panel's children are tried by position, which
					// works only while the panel holds every item in order.
					if (null != itemItemsPanel && itemItemsPanel.Children.Count > index)
					{
						resolvedItem = itemItemsPanel.Children[index] as XamTreeItem;

						if (resolvedItem != null)
							return resolvedItem;
					}

					// We need to ensure that the _container_ isn't the thing
					// we're creating here.
					resolvedItem = containerItem as XamTreeItem;

					if (resolvedItem == null)
					{
						// A child collection uses its owner's item template, a root collection
						// uses the tree's; without a template a plain XamTreeItem is created.
						if (null != _owner)
						{
							if (null != _owner.DefaultItemsContainer)
								resolvedItem = _owner.DefaultItemsContainer.LoadContent() as XamTreeItem;
						}
						else if (null != _tree.DefaultItemsContainer)
						{
							resolvedItem = _tree.DefaultItemsContainer.LoadContent() as XamTreeItem;
						}
                    }

					if (resolvedItem == null)
						resolvedItem = new XamTreeItem();

					// We should only set this on "temp" items that we've
					// generated and not ones that we are returning that
					// are already in the visual tree.
					//
					resolvedItem.IsTempItem = true;

					// The temporary container is prepared by the owning control, so it gets the
					// same settings a realized container would.
					if (_owner != null)
						_owner.CallPrepareContainerForItemOverride(resolvedItem, containerItem);
					else
						_tree.CallPrepareContainerForItemOverride(resolvedItem, containerItem);
				}

				return resolvedItem;
			}
		}

		#endregion //Indexer

		#endregion //Properties

		#region Methods

		#region GetEnumerator

		/// <summary>
		/// Returns the enumerator instance for the collection.
		/// </summary>
		/// <returns>An enumerator.</returns>
		public IEnumerator<XamTreeItem> GetEnumerator()
		{
			// Each call returns a new enumerator over the same collection, starting before the
			// first item.
			return new Enumerator(this, _tree, _owner);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion //GetEnumerator 

		#region Enumerator Class

		private struct Enumerator : IEnumerator<XamTreeItem>
		{
			#region Fields

			private int _index;
			private XamTreeItemsCollection _list;
			private XamTree _tree;
			private XamTreeItem _owner;

			#endregion //Fields

			#region Constructor

			/// <summary>
			/// Initializes a new enumerator over the collection.
			/// </summary>
			public Enumerator(XamTreeItemsCollection list, XamTree tree, XamTreeItem owner)
			{
				// Starting at -1 means the first MoveNext moves to index 0.
				_index = -1;
				_list = list;
				_tree = tree;
				_owner = owner;
			}

			#endregion //Constructor

			#region Properties

			#region Current

			XamTreeItem IEnumerator<XamTreeItem>.Current { get { return ((IEnumerator)this).Current as XamTreeItem; } }

			#endregion //Current 

			#endregion //Properties

			#region Methods

			#region MoveNext

			/// <summary>
			/// Advances the enumerator to the next item.
			/// </summary>
			/// <returns>True if there is a next item; otherwise false.</returns>
			public bool MoveNext()
			{
				_index++;

				// The count is read on every step, so items added or removed during enumeration
				// change where it stops.
				if (_owner == null)
					return _index < _tree.Items.Count;
				else
					return _index < _owner.Items.Count;
			}

			#endregion //MoveNext 

			#region Reset

			/// <summary>
			/// Resets the enumerator to its initial position.
			/// </summary>
			public void Reset()
			{
				_index = -1;
			}

			#endregion //Reset

			#endregion //Methods

			#region IEnumerator Members

			public object Current
			{
				// Each read of Current goes through the indexer, so unrealized items can produce a
				// new temporary container on every access.
				get { return _list[_index]; }
			} 

			#endregion

			#region IDisposable Members

			public void Dispose()
			{
			} 

			#endregion
		} 

		#endregion //Enumerator Class
		#endregion //Methods
	}
}
