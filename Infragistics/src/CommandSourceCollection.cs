using System.Collections.ObjectModel;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// The command sources attached to one element through <c>Commanding.Commands</c>. Sources added while the collection
	/// is attached are attached to the element too, and removed ones are detached.
	/// </summary>
	public class CommandSourceCollection : ObservableCollection<CommandSource>
	{
		#region Members

		private DependencyObject _element;

		#endregion //Members

		#region Internal

		internal void Attach(DependencyObject element)
		{
			_element = element;
			foreach (CommandSource source in this)
			{
				source.Attach(element);
			}
		}

		internal void Detach()
		{
			foreach (CommandSource source in this)
			{
				source.Detach();
			}

			_element = null;
		}

		#endregion //Internal

		#region Overrides

		/// <summary>
		/// Inserts a source and attaches it to the collection's element.
		/// </summary>
		protected override void InsertItem(int index, CommandSource item)
		{
			base.InsertItem(index, item);
			if (_element != null && item != null)
			{
				item.Attach(_element);
			}
		}

		/// <summary>
		/// Removes a source and detaches it.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			CommandSource item = this[index];
			base.RemoveItem(index);
			if (item != null)
			{
				item.Detach();
			}
		}

		/// <summary>
		/// Replaces a source: the old one is detached and the new one attached.
		/// </summary>
		protected override void SetItem(int index, CommandSource item)
		{
			CommandSource oldItem = this[index];
			base.SetItem(index, item);
			if (oldItem != null)
			{
				oldItem.Detach();
			}

			if (_element != null && item != null)
			{
				item.Attach(_element);
			}
		}

		/// <summary>
		/// Removes every source and detaches them.
		/// </summary>
		protected override void ClearItems()
		{
			foreach (CommandSource source in this)
			{
				source.Detach();
			}

			base.ClearItems();
		}

		#endregion //Overrides
	}
}
