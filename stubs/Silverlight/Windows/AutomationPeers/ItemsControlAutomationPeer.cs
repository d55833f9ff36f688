// Stand-in for the shape of Silverlight's ItemsControlAutomationPeer, whose subclasses need not make item peers; on WPF it makes them from the item's container.
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Base automation peer for the items controls of the library: a WPF items control peer whose
	/// item peers are made from the containers of the items.
	/// </summary>
	public abstract class ItemsControlAutomationPeer : System.Windows.Automation.Peers.ItemsControlAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemsControlAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The items control the peer stands for.</param>
		protected ItemsControlAutomationPeer(ItemsControl owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Makes the automation peer of one data item of the owner.
		/// </summary>
		/// <param name="item">The data item.</param>
		/// <returns>A peer that answers through the item's container.</returns>
		protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
		{
			return new ContainerItemAutomationPeer(item, this);
		}

		/// <summary>
		/// Peer of a data item: it reports the control type and class of its container's peer.
		/// </summary>
		private sealed class ContainerItemAutomationPeer : ItemAutomationPeer
		{
			public ContainerItemAutomationPeer(object item, System.Windows.Automation.Peers.ItemsControlAutomationPeer owner)
				: base(item, owner)
			{
			}

			private AutomationPeer ContainerPeer
			{
				get
				{
					ItemsControl itemsControl = (ItemsControl)this.ItemsControlAutomationPeer.Owner;
					UIElement container = itemsControl.ItemContainerGenerator.ContainerFromItem(this.Item) as UIElement;
					return container == null ? null : UIElementAutomationPeer.CreatePeerForElement(container);
				}
			}

			protected override AutomationControlType GetAutomationControlTypeCore()
			{
				AutomationPeer containerPeer = this.ContainerPeer;
				return containerPeer != null ? containerPeer.GetAutomationControlType() : AutomationControlType.DataItem;
			}

			protected override string GetClassNameCore()
			{
				AutomationPeer containerPeer = this.ContainerPeer;
				return containerPeer != null ? containerPeer.GetClassName() : this.Item.GetType().Name;
			}
		}
	}
}
