using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using Infragistics.Controls.Menus;
using System.ComponentModel;
using System.Windows.Automation.Provider;
using System.Windows.Automation;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Automation Peer for the <see cref="XamTreeItem"/>.
	/// </summary>
	public class XamTreeItemAutomationPeer : ItemsControlAutomationPeer, ISelectionItemProvider, IScrollItemProvider, IExpandCollapseProvider
	{
		/// <summary>
		/// Initializes a new instance of the XamTreeItemAutomationPeer class.
		/// </summary>
		/// <param name="owner">The owner <see cref="T:System.Windows.Controls.Control"/> for this automation peer.</param>
		public XamTreeItemAutomationPeer(XamTreeItem owner)
			: base(owner)
		{
			if (null == owner)
			{
				throw new ArgumentNullException("owner");
			}
			// Subscribing here keeps automation clients told of selection and expansion changes
			// made by mouse, keyboard or code, not only those made through this peer.
			this.OwningTreeItem.PropertyChanged += new PropertyChangedEventHandler(OwningTreeItem_PropertyChanged);
		}

		/// <summary>
		/// Gets the <see cref="T:System.Windows.Automation.AutomationControlType"/> for the element associated 
		/// with this <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/>.
		/// </summary>
		/// <returns>The <see cref="F:System.Windows.Automation.AutomationControlType.TreeItem"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.TreeItem;
		}

		/// <summary>
		/// Gets the child items <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> instances.
		/// </summary>
		/// <returns>A list of <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> instances.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			// Items.Count only presizes the list; the result can be shorter when a child has no
			// peer.
			var items = new List<AutomationPeer>(this.OwningTreeItem.Items.Count);
			// XamTreeItems gives the container of each entry in Items, also when Items holds
			// plain data objects.
			foreach (UIElement childItem in this.OwningTreeItem.XamTreeItems)
			{
				// Reuses a peer already made for the child so clients see one stable peer per
				// element; a child that yields no peer is left out of the list.
				var automationPeer = FrameworkElementAutomationPeer.FromElement(childItem) ?? FrameworkElementAutomationPeer.CreatePeerForElement(childItem);
				if (null != automationPeer)
				{
					items.Add(automationPeer);
				}
			}
			return items;
		}

		/// <summary>
		/// Gets the name of the <see cref="T:System.Windows.Controls.Control"/> 
		/// that is associated with this <see cref="T:System.Windows.Automation.Peers.ControlAutomationPeer"/>. 
		/// This method is called by <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetClassName"/>.
		/// </summary>
		/// <returns>The class name.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the name of the <see cref="T:System.Windows.UIElement"/> that is associated 
		/// with this <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer"/>.
		/// </summary>
		/// <returns>The string that contains the name of the element.</returns>
		protected override string GetNameCore()
		{
			// Name falls back in order: explicit automation name, then the labelling element's
			// name, then the header text.
			var result = base.GetNameCore();
			if (string.IsNullOrEmpty(result))
			{
				var labeledByCore = this.GetLabeledByCore();
				if (null != labeledByCore)
				{
					result = labeledByCore.GetName();
				}
				if (string.IsNullOrEmpty(result) && null != OwningTreeItem.Header)
				{
					// A header that is not a string yields its type's ToString text, which may not
					// read well.
					result = OwningTreeItem.Header.ToString();
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the control pattern that is associated with the specified <see cref="T:System.Windows.Automation.Peers.PatternInterface"/>. 
		/// Called by <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetPattern"/>.
		/// </summary>
		/// <param name="patternInterface">A value of the enumeration.</param>
		/// <returns>The object that supports the specified pattern, or null if unsupported.</returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			switch (patternInterface)
			{
				case PatternInterface.ScrollItem:
				case PatternInterface.SelectionItem:
				case PatternInterface.ExpandCollapse:
					// This peer answers the scroll, selection and expand/collapse patterns itself;
					// every other pattern is left to the base peer.
					return this;
				default:
					return base.GetPattern(patternInterface);
			}
		}

		/// <summary>
		/// Gets the owning <see cref="T:Infragistics.Controls.Menus.XamTreeItem"/>.
		/// </summary>
		private XamTreeItem OwningTreeItem
		{
			get { return (XamTreeItem)this.Owner; }
		}

		#region INTERNAL METHODS
		/// <summary>
		/// Raises the property changed event for <see cref="ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty"/>.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		internal void RaiseExpandCollapsePropertyChangedEvent(bool oldValue, bool newValue)
		{
			// A value that has not changed raises nothing, and when no client listens the state
			// conversion is skipped.
			if (oldValue != newValue && AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
			{
				base.RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, oldValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed, newValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectionItemPatternIdentifiers.IsSelectedProperty"/> event.
		/// </summary>
		/// <param name="isSelected">if set to <c>true</c> when the item is selected.</param>
		internal void RaiseIsSelectedPropertyChangedEvent(bool isSelected)
		{
			if (AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
			{
				// The old value is taken as the opposite of the new one, because only the new
				// state is passed in.
				base.RaisePropertyChangedEvent(SelectionItemPatternIdentifiers.IsSelectedProperty, !isSelected, isSelected);
			}
		}
		#endregion //INTERNAL METHODS

		#region PRIVATE METHODS
		/// <summary>
		/// Handles the PropertyChanged event of the OwningTreeItem control.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Instance containing the event data.</param>
		private void OwningTreeItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsSelected":
					RaiseIsSelectedPropertyChangedEvent(this.IsSelected);
					break;
				case "IsExpanded":
					// The old state is inferred as the inverse of the current IsExpanded, since
					// the property change carries no old value.
					RaiseExpandCollapsePropertyChangedEvent(!this.OwningTreeItem.IsExpanded, this.OwningTreeItem.IsExpanded);
					break;
			}
		}
		#endregion //PRIVATE METHODS

		#region IScrollItemProvider Interface
		/// <summary>
		/// Scrolls the owning tree item into view.
		/// </summary>
		public void ScrollIntoView()
		{
			this.OwningTreeItem.ScrollItemIntoView();
		}
		#endregion //IScrollItemProvider Interface

		#region ISelectionItemProvider Interface
		/// <summary>
		/// Adds the owning tree item to the selection.
		/// </summary>
		public void AddToSelection()
		{
			if (null == OwningTreeItem)
			{
				throw new InvalidOperationException();
			}

			if (this.OwningTreeItem.IsEnabled == false)
			{
				throw new ElementNotEnabledException();
			}

			this.OwningTreeItem.IsSelected = true;
		}

		/// <summary>
		/// Removes the owning tree item from the selection.
		/// </summary>
		public void RemoveFromSelection()
		{
			if (null == OwningTreeItem)
			{
				throw new InvalidOperationException();
			}

			if (this.OwningTreeItem.IsEnabled == false)
			{
				throw new ElementNotEnabledException();
			}

			this.OwningTreeItem.IsSelected = false;
		}

		/// <summary>
		/// Clears the selection of the tree and selects the owning tree item.
		/// </summary>
		public void Select()
		{
			if (null == OwningTreeItem)
			{
				throw new InvalidOperationException();
			}

			if (this.OwningTreeItem.IsEnabled == false)
			{
				throw new ElementNotEnabledException();
			}

			// Clearing first makes Select leave this item as the only selected one, unlike
			// AddToSelection.
			this.OwningTreeItem.XamTree.ClearSelection();
			this.OwningTreeItem.IsSelected = true;
		}

		/// <summary>
		/// Gets whether the owning tree item is selected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				XamTreeItem item = this.Owner as XamTreeItem;
				if (null == item)
				{
					throw new InvalidOperationException();
				}

				return item.IsSelected;
			}
		}

		/// <summary>
		/// Gets the provider of the selection container.
		/// </summary>
		public IRawElementProviderSimple SelectionContainer
		{
			// The container is the tree that holds this item, reached through its peer.
			get { return base.ProviderFromPeer(FrameworkElementAutomationPeer.FromElement(this.OwningTreeItem.XamTree) ?? FrameworkElementAutomationPeer.CreatePeerForElement(this.OwningTreeItem.XamTree)); }
		}
		#endregion //ISelectionItemProvider Interface	

		#region IExpandCollapseProvider Interface
		/// <summary>
		/// Collapses the owning tree item.
		/// </summary>
		/// <remarks>
		/// <para>Causes the associated expandable UI element to collapse its contents, exposing items the user previously viewed.</para>
		/// </remarks>
		public void Collapse()
		{
			// Expand and Collapse only set IsExpanded and do not check IsEnabled, unlike the
			// selection methods.
			this.OwningTreeItem.IsExpanded = false;
		}

		/// <summary>
		/// Expands the owning tree item.
		/// </summary>
		/// <remarks>
		/// <para>Causes the associated expandable UI element expand its contents, exposing items that are not visible by default.</para>
		/// </remarks>
		public void Expand()
		{
			this.OwningTreeItem.IsExpanded = true;
		}

		/// <summary>
		/// Gets the expand/collapse state of the owning tree item.
		/// </summary>
		/// <returns>An enumeration value.</returns>
		public ExpandCollapseState ExpandCollapseState
		{
			get
			{
				XamTreeItem item = this.Owner as XamTreeItem;
				// An owner that is not a XamTreeItem reports Collapsed rather than throwing.
				if (null != item && item.IsExpanded)
				{
					return ExpandCollapseState.Expanded;
				}
				else
				{
					return ExpandCollapseState.Collapsed;
				}
			}
		}
		#endregion //IExpandCollapseProvider Interface
	}
}
