using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using Microsoft.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A <see cref="PivotGridCellControlBase"/> control hosts a <see cref="PivotGridCellBase"/> object.
	/// </summary>
	public abstract class PivotGridCellControlBase :
		ContentControl,
		IRecyclableElement,

		INotifyPropertyChanged
	{
		#region Members

		private PivotGridCellBase _cell;

		#endregion
		
		#region IRecyclableElement Members

		bool IRecyclableElement.DelayRecycling
		{
			get
			{
				// Explicit implementations forward to the protected virtual members so subclasses
				// can override the recycling state.
				return this.DelayRecycling;
			}
			set
			{
				this.DelayRecycling = value;
			}
		}

		Panel IRecyclableElement.OwnerPanel
		{
			get
			{
				return this.OwnerPanel;
			}
			set
			{
				this.OwnerPanel = value;
			}
		}

		#endregion

		#region Protected Properties
		
		/// <summary>
		/// Gets or sets the owner panel of this cell.
		/// </summary>
		protected virtual Panel OwnerPanel
		{
			get;
			set;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Returns the <see cref="PivotGridCellBase"/> object hosted in this control.
		/// </summary>
		public PivotGridCellBase Cell
		{
			get
			{
				return this._cell;
			}

			private set
			{
				this._cell = value;
				// Cell is raised as changed so template bindings to it refresh when a control is
				// reused for another cell.
				this.OnPropertyChanged("Cell");
			}
		}

		#endregion

		#region Protected Virtual Properties

		/// <summary>
		/// Determines whether recycling should be delayed until after the user stopped using this element -
		/// e.g. resizing. It will be up to the element to recycle itself when the condition ends.
		/// </summary>
		protected virtual bool DelayRecycling
		{
			get;
			set;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a named <see cref="DependencyObject"/> from the control's template.
		/// </summary>
		/// <param name="name">The name of the child to look for.</param>
		/// <returns>The <see cref="DependencyObject"/> object.</returns>
		public DependencyObject GetTemplateChildByName(string name)
		{
			return this.GetTemplateChild(name);
		}

		/// <summary>
		/// Transitions between control states.
		/// </summary>
		/// <param name="state">The state to transition to.</param>
		/// <param name="transition">True to use a transition when going to the state.</param>
		/// <returns>True if the state transition was successful.</returns>
		internal bool GoToState(string state, bool transition)
		{
			return VisualStateManager.GoToState(this, state, transition);
		}

		/// <summary>
		/// This method is called when the cell is attached to this recyclable element.
		/// </summary>
		/// <param name="cell">The cell object.</param>
		protected internal virtual void OnAttached(PivotGridCellBase cell)
		{
			// Cell must be assigned before AttachContent, which reads data from it.
			this.Cell = cell;
			this.AttachContent();
		}

		/// <summary>
		/// This method is called when the cell is released from this element.
		/// </summary>
		/// <param name="cell">Cell to detach.</param>
		protected internal virtual void OnReleased(PivotGridCellBase cell)
		{
			this.ReleaseObjectForRecycling(cell);
		}

		#endregion

		#region Protected Helper Methods

		/// <summary>
		/// Attaches data to the cell control.
		/// </summary>
		protected virtual void AttachContent()
		{
			this.Content = this.Cell.ResolveData();
		}

		/// <summary>
		/// Releases an object from this element.
		/// </summary>
		/// <param name="cell">The cell object to release.</param>
		protected virtual void ReleaseObjectForRecycling(PivotGridCellBase cell)
		{
			if (cell != null)
			{
				// The cell's state is brought up to date before the control is detached from it.
				cell.EnsureCurrentState();
			}

			this.ReleaseContent();
			// Clearing Cell last lets ReleaseContent overrides still reach the cell.
			this.Cell = null;
		}

		/// <summary>
		/// Releases attached data from the cell control.
		/// </summary>
		protected virtual void ReleaseContent()
		{
			ToolTipService.SetToolTip(this, null);			
		}

		/// <summary>
		/// Ensures the content of a cell control is correct. 
		/// This is mostly used for the <see cref="PivotDataCellControl"/>.
		/// </summary>
		protected internal virtual void EnsureContent()
		{
		}

		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Raised when the property of a data object has been changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when a property value has been changed.
		/// </summary>
		/// <param name="propertyName">Name of the property that has changed.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
