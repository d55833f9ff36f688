using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// The toggle that expands and collapses an item: checked means expanded. Its glyph shows only while
	/// <see cref="IndicatorVisibility"/> is Visible, so an item without children keeps its indentation but shows no glyph.
	/// </summary>
	public class ExpansionIndicator : ToggleButton
	{
		#region Constructors

		/// <summary>
		/// Creates an instance of the <see cref="ExpansionIndicator"/> class.
		/// </summary>
		public ExpansionIndicator()
		{
			this.DefaultStyleKey = typeof(ExpansionIndicator);
			this.IsTabStop = false;
		}

		#endregion //Constructors

		#region IndicatorVisibility

		/// <summary>
		/// Identifies the <see cref="IndicatorVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IndicatorVisibilityProperty = DependencyProperty.Register(
			"IndicatorVisibility", typeof(Visibility), typeof(ExpansionIndicator), new PropertyMetadata(Visibility.Collapsed));

		/// <summary>
		/// Gets or sets the visibility of the indicator's glyph. Collapsed by default.
		/// </summary>
		public Visibility IndicatorVisibility
		{
			get { return (Visibility)this.GetValue(IndicatorVisibilityProperty); }
			set { this.SetValue(IndicatorVisibilityProperty, value); }
		}

		#endregion //IndicatorVisibility
	}
}
