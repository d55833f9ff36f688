using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A <see cref="PivotHeaderCellControl"/> control hosts one of the headers.
	/// </summary>
	[TemplatePart(Name = "ExpansionIndicator", Type = typeof(FrameworkElement))]	
	public abstract class PivotHeaderCellControl : PivotCellBaseControl, ICommandTarget
	{
		#region Members

		/// <summary>
		/// Name of the state in which the header is in when the plus/minus box is collapsed.
		/// </summary>
		internal const string IndicatorCollapsedState = "IndicatorCollapsed";

		/// <summary>
		/// Name of the state in which the header is in when the plus/minus box is visible.
		/// </summary>
		internal const string IndicatorVisibleState = "IndicatorVisible";

		#endregion

		#region ctor
		
		protected PivotHeaderCellControl()
		{
			this.DefaultStyleKey = typeof(PivotHeaderCellControl);
		}

		#endregion

		#region Dependency Property members

		/// <summary>
		/// This is the dependency property backing the IsExpanded property.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =
			DependencyProperty.Register("IsExpanded", typeof(bool), typeof(PivotHeaderCellControl),
			new PropertyMetadata(IsExpandedChanged));

		#endregion

		#region Public Properties

		/// <summary>
		/// Determines whether the tree is expanded or not.
		/// </summary>
		public bool IsExpanded
		{
			get { return (bool)this.GetValue(IsExpandedProperty); }
			set { this.SetValue(IsExpandedProperty, value); }
		}

		private static void IsExpandedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Gets the expansion indicator in the visual tree or null of one can't be found.
		/// </summary>
		internal FrameworkElement ExpansionIndicator
		{
			get;
			private set;
		}		

		#endregion

		#region Protected Methods

		#region Base Class Overrides

		/// <summary>
		/// Ensures the content of a cell control is correct. 
		/// This is mostly used for the <see cref="PivotDataCellControl"/>.
		/// </summary>
		protected internal override void EnsureContent()
		{
			base.EnsureContent();
			// The content and the binding are set up only when a cell is present.
			if (this.Cell != null)
			{
				this.Content = this.Cell.ResolveData();

				// A two-way binding keeps the expansion state of the control and the header cell
				// in sync.
				Binding b = new Binding("IsExpanded")
				{
					Mode = BindingMode.TwoWay,
					Source = this.Cell as PivotHeaderCell
				};
				this.SetBinding(IsExpandedProperty, b);
			}
		}
		
		#endregion
		
		#endregion

		#region Base Class Overrides

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Null when the template has no part named ExpansionIndicator.
			this.ExpansionIndicator = this.GetTemplateChild("ExpansionIndicator") as FrameworkElement;			
		}

		#endregion

		#region Virtual Methods

		/// <summary>
		/// Determines whether the given command is supported by the <see cref="PivotHeaderCellControl"/>
		/// </summary>
		/// <param name="command">The associated command.</param>
		/// <returns>True if the command is supported.</returns>
		protected virtual bool SupportsCommand(ICommand command)
		{
			return
                command is PivotSelectHeaderCommand ||				
				command is SwitchAxisMemberCommand;
		}

		/// <summary>
		/// Resolves the command source from supported commands.
		/// </summary>
		/// <param name="source">The source that points to the command.</param>
		/// <returns>The command parameter.</returns>
		protected virtual object GetParameter(CommandSource source)
		{
			// Commands receive the hosted cell as their parameter.
			return this.Cell;
		}

		#endregion

		#region Private Methods

		#region ICommandTarget Methods

		bool ICommandTarget.SupportsCommand(ICommand command)
		{
			return this.SupportsCommand(command);
		}

		object ICommandTarget.GetParameter(CommandSource source)
		{
			return this.GetParameter(source);
		}

		#endregion		

		#endregion
	}
}
