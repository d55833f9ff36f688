using System.Collections.Generic;
using System.Linq;
using Infragistics.Controls.Menus;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Defines the XamTree automation peer.
	/// </summary>
	public class XamTreeAutomationPeer : ItemsControlAutomationPeer, ISelectionProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XamTreeAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public XamTreeAutomationPeer(XamTree owner)
			: base(owner) { }

		/// <summary>
		/// When overridden in a derived class, gets an AutomationPeer for each child XamTreeItem..
		/// </summary>
		/// <returns>The collection of child peers.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			List<AutomationPeer> items = new List<AutomationPeer>(OwningTree.Items.Count);
			foreach (XamTreeItem item in OwningTree.XamTreeItems)
			{
				AutomationPeer itemPeer = FrameworkElementAutomationPeer.FromElement(item);
				if (itemPeer == null)
				{
					// Reuses an existing peer when there is one, so automation clients keep seeing
					// the same peer object for an item.
					itemPeer = FrameworkElementAutomationPeer.CreatePeerForElement(item);
                }
				if (itemPeer != null) 
				{
					items.Add(itemPeer);
				}
			}
			return items;
		}

		/// <summary>
		/// Gets the control pattern for the <see cref="XamTreeAutomationPeer"/>.
		/// </summary>
		/// <param name="patternInterface">The pattern to retrieve.</param>
		/// <returns>An instance of a pattern interface.</returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.Selection)
			{
				return this;
			}
			return base.GetPattern(patternInterface);
		}

		/// <summary>
		/// Gets the control type for the <see cref="XamTreeAutomationPeer"/> that is associated with the <see cref="XamTreeAutomationPeer"/>. This method is called by <see cref="GetAutomationControlType"/>.
		/// </summary>
		/// <returns>
		/// Tree.
		/// </returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Tree;
		}

		/// <summary>
		/// Gets the name of the class for the <see cref="XamTreeAutomationPeer"/>.
		/// </summary>
		/// <returns>
		/// A string that contains the type name of the owner.
		/// </returns>
		protected override string GetClassNameCore()
		{
			return Owner.GetType().Name;
		}

		/// <summary>
		///  Gets the text label of the <see cref="XamTreeAutomationPeer"/>.
		/// </summary>
		/// <returns>
		/// A text label, or null.
		/// </returns>
		protected override string GetNameCore()
		{
			string name = base.GetNameCore();
			if (string.IsNullOrEmpty(name))
			{
				// Name falls back in order: the AutomationProperties name, then the labeling
				// element's name, then the control's Name. The result stays empty or null if all
				// three are empty.
				AutomationPeer labelPeer = GetLabeledByCore();
				if (labelPeer != null)
				{
					name = labelPeer.GetName();
				}

				if (string.IsNullOrEmpty(name) && OwningTree.Name != null)
				{
					name = OwningTree.Name;
				}
			}

			return name;
		}

		private XamTree OwningTree
		{
			get
			{
				// Safe only because the constructor accepts nothing but a XamTree as the owner.
				return (XamTree)Owner;
			}
		}

		#region ISelectionProvider Members

		/// <summary>
		/// When implemented in a derived class, gets a collection of UI automation providers representing all the currently selected items in an accessibility container.
		/// </summary>
		/// <returns>The collection of selected items.</returns>
		public IRawElementProviderSimple[] GetSelection()
		{
			// Selected items without a peer are skipped, so the returned array can be shorter than
			// the selection. An empty selection gives an empty array, not null.
			List<XamTreeItem> selectedItems = OwningTree.GetSelectedXamTreeItems();
            List<IRawElementProviderSimple> selectedElements = new List<IRawElementProviderSimple>(selectedItems.Count);
			foreach (var selectedItem in selectedItems)
			{
                AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(selectedItem) ?? FrameworkElementAutomationPeer.CreatePeerForElement(selectedItem);
                if (peer != null)
                {
                    // UI automation expects providers rather than peers, so each peer is wrapped
                    // here.
                    selectedElements.Add(ProviderFromPeer(peer));
                }
			}
			return selectedElements.ToArray();
		}

		/// <summary>
		/// Gets a value that indicates whether the UI automation provider allows more than one child element to be selected concurrently.
		/// </summary>
		/// <returns>True if XamTree allows multiple selection. Otherwise, false.</returns>
		public bool CanSelectMultiple
		{
			get
			{
                // Only Extended selection reports multi-select; every other selection type reports
                // single selection.
                if (OwningTree.SelectionType == ItemSelectionType.Extended)
                {
                    return true;
                }
                return false;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the UI automation provider requires at least one child element to be selected.
		/// </summary>
		/// <returns>False.</returns>
		public bool IsSelectionRequired
		{
			// Clients may clear the whole selection, since the tree never requires a selected
			// item.
			get { return false; }
		}

		#endregion
	}
}
