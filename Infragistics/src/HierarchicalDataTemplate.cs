using System.Windows;
using System.Windows.Data;

namespace Infragistics
{
	/// <summary>
	/// Describes one level of a tree built from data: where the children come from, how the level's items look,
	/// and the templates handed down to the next level.
	/// </summary>
	public class HierarchicalDataTemplate
	{
		/// <summary>
		/// Gets or sets the binding, relative to an item's data, that gives the item's children.
		/// </summary>
		public Binding ItemsSource { get; set; }

		/// <summary>
		/// Gets or sets the template whose root is the container made for each child of an item of this level.
		/// </summary>
		public DataTemplate DefaultItemsContainer { get; set; }

		/// <summary>
		/// Gets or sets the template of the header of an item of this level.
		/// </summary>
		public DataTemplate Template { get; set; }

		/// <summary>
		/// Gets or sets the hierarchical template of the next level.
		/// </summary>
		public HierarchicalDataTemplate HierarchicalItemTemplate { get; set; }

		/// <summary>
		/// Gets or sets the header template of the next level, used when it has no hierarchical template.
		/// </summary>
		public DataTemplate ItemTemplate { get; set; }

		/// <summary>
		/// Gets or sets the style of the containers of the next level.
		/// </summary>
		public Style ItemContainerStyle { get; set; }
	}
}
