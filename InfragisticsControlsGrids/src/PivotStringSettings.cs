using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Olap.Data;
namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Represents settings that are used for localized strings in the XamPivotGrid, designers and other related enterprise ready controls.
	/// </summary>
	public class PivotStringSettings : Infragistics.DependencyObjectNotifier
	{
		#region CellTotal

		/// <summary>
		/// Identifies the <see cref="CellTotal"/> dependency property.
		/// </summary>
		/// <value>The identifier for the <see cref="CellTotal"/> dependency property.</value> 
		/// <seealso cref="CellTotal"/>
		/// <seealso cref="OnCellTotalChanged"/>
		public static readonly DependencyProperty CellTotalProperty = DependencyProperty.Register(
			"CellTotal",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(CellTotalDefault, OnCellTotalChanged));

		/// <summary>
		/// Handles OnCellTotalChanged
		/// </summary>
		private static void OnCellTotalChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// The callback can only be reached through a PivotStringSettings, but the cast is
			// checked so that a foreign target is ignored rather than thrown on.
			if (null != instance)
			{
				// Bindings to the CLR property listen for this name, so it must match the property
				// name exactly or bound text will not refresh.
				instance.OnPropertyChanged("CellTotal");
			}
		}

		/// <summary>
		/// A summary for the aggregated value in the cell.
		/// </summary>
		/// <seealso cref="CellTotalProperty"/>
		public string CellTotal
		{
			get
			{
				// Until a value is set this returns the localized default taken from the resources
				// when the property was registered.
				return (string)this.GetValue(PivotStringSettings.CellTotalProperty);
			}
			set
			{
				// Assigning null stores null and raises the change notice; it does not bring back
				// the localized default.
				this.SetValue(PivotStringSettings.CellTotalProperty, value);
			}
		}
		#endregion //CellTotal

		#region ColumnsAreaBackgroundText

		/// <summary>
		/// Identifies the <see cref="ColumnsAreaBackgroundText"/> dependency property.
		/// </summary>
		/// <seealso cref="ColumnsAreaBackgroundText"/>
		/// <seealso cref="OnColumnsAreaBackgroundTextChanged"/>
		public static readonly DependencyProperty ColumnsAreaBackgroundTextProperty = DependencyProperty.Register("ColumnsAreaBackgroundText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(ColumnsAreaBackgroundTextDefault, OnColumnsAreaBackgroundTextChanged));

		/// <summary>
		/// Handles OnColumnsAreaBackgroundTextChanged
		/// </summary>
		private static void OnColumnsAreaBackgroundTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// The notice is raised as "ColumnsAreaBackgroundText", the name the property is
			// registered under and the name bindings to the CLR property expect.
			if (null != instance)
			{
				// This name must stay equal to the CLR property name for bindings to refresh.
				instance.OnPropertyChanged("ColumnsAreaBackgroundText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Columns area doesn't contain any data.
		/// </summary>
		/// <seealso cref="ColumnsAreaBackgroundTextProperty"/>
		public string ColumnsAreaBackgroundText
		{
			get
			{
				// The registered default is the localized ColumnsAreaBackgroundText resource.
				return (string)this.GetValue(PivotStringSettings.ColumnsAreaBackgroundTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.ColumnsAreaBackgroundTextProperty, value);
			}
		}
		#endregion //ColumnsAreaBackgroundText

		#region CubesDropDownInitialText

		/// <summary>
		/// Identifies the <see cref="CubesDropDownInitialText"/> dependency property.
		/// </summary>
		/// <seealso cref="CubesDropDownInitialText"/>
		/// <seealso cref="CubesDropDownInitialTextChanged"/>
		public static readonly DependencyProperty CubesDropDownInitialTextProperty = DependencyProperty.Register("CubesDropDownInitialText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(CubesDropDownInitialTextDefault, CubesDropDownInitialTextChanged));

		/// <summary>
		/// Handles CubesDropDownInitialTextChanged
		/// </summary>
		private static void CubesDropDownInitialTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("CubesDropDownInitialText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// in the Cubes drop down in the design toolbar 
		/// when there are no cubes in the selected databse.
		/// </summary>
		/// <seealso cref="CubesDropDownInitialTextProperty"/>
		public string CubesDropDownInitialText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.CubesDropDownInitialTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.CubesDropDownInitialTextProperty, value);
			}
		}
		#endregion //CubesDropDownInitialText

		#region DeferredUpdateLayoutCheckBoxLabel

		/// <summary>
		/// Identifies the <see cref="DeferredUpdateLayoutCheckBoxLabel"/> dependency property.
		/// </summary>
		/// <seealso cref="DeferredUpdateLayoutCheckBoxLabel"/>
		/// <seealso cref="DeferredUpdateLayoutCheckBoxLabelChanged"/>
		public static readonly DependencyProperty DeferredUpdateLayoutCheckBoxLabelProperty = DependencyProperty.Register("DeferredUpdateLayoutCheckBoxLabel",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(DeferredUpdateLayoutCheckBoxLabelDefault, DeferredUpdateLayoutCheckBoxLabelChanged));

		/// <summary>
		/// Handles DeferredUpdateLayoutCheckBoxLabelChanged
		/// </summary>
		private static void DeferredUpdateLayoutCheckBoxLabelChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("DeferredUpdateLayoutCheckBoxLabel");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// in the Design Updates toolbar.
		/// </summary>
		/// <seealso cref="DeferredUpdateLayoutCheckBoxLabelProperty"/>
		public string DeferredUpdateLayoutCheckBoxLabel
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.DeferredUpdateLayoutCheckBoxLabelProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.DeferredUpdateLayoutCheckBoxLabelProperty, value);
			}
		}
		#endregion //DeferredUpdateLayoutCheckBoxLabel

		#region DimensionsAreaBackgroundText

		/// <summary>
		/// Identifies the <see cref="DimensionsAreaBackgroundText"/> dependency property.
		/// </summary>
		/// <seealso cref="DimensionsAreaBackgroundText"/>
		/// <seealso cref="DimensionsAreaBackgroundTextChanged"/>
		public static readonly DependencyProperty DimensionsAreaBackgroundTextProperty = DependencyProperty.Register("DimensionsAreaBackgroundText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(DimensionsAreaBackgroundTextDefault, DimensionsAreaBackgroundTextChanged));

		/// <summary>
		/// Handles DimensionsAreaBackgroundTextChanged
		/// </summary>
		private static void DimensionsAreaBackgroundTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("DimensionsAreaBackgroundText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Dimensions area doesn't contain any data.
		/// </summary>
		/// <seealso cref="DimensionsAreaBackgroundTextProperty"/>
		public string DimensionsAreaBackgroundText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.DimensionsAreaBackgroundTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.DimensionsAreaBackgroundTextProperty, value);
			}
		}
		#endregion //DimensionsAreaBackgroundText

		#region EmptyColumnsAreaText

		/// <summary>
		/// Identifies the <see cref="EmptyColumnsAreaText"/> dependency property.
		/// </summary>
		/// <seealso cref="EmptyColumnsAreaText"/>
		/// <seealso cref="EmptyColumnsAreaTextChanged"/>
		public static readonly DependencyProperty EmptyColumnsAreaTextProperty = DependencyProperty.Register("EmptyColumnsAreaText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(EmptyColumnsAreaTextDefault, EmptyColumnsAreaTextChanged));

		/// <summary>
		/// Handles EmptyColumnsAreaTextChanged
		/// </summary>
		private static void EmptyColumnsAreaTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("EmptyColumnsAreaText");
			}
		}

		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Columns area doesn't contain any data.
		/// </summary>
		/// <seealso cref="EmptyColumnsAreaTextProperty"/>
		public string EmptyColumnsAreaText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.EmptyColumnsAreaTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.EmptyColumnsAreaTextProperty, value);
			}
		}
		#endregion //EmptyColumnsAreaText

		#region EmptyFiltersAreaText

		/// <summary>
		/// Identifies the <see cref="EmptyFiltersAreaText"/> dependency property.
		/// </summary>
		/// <seealso cref="EmptyFiltersAreaText"/>
		/// <seealso cref="EmptyFiltersAreaTextChanged"/>
		public static readonly DependencyProperty EmptyFiltersAreaTextProperty = DependencyProperty.Register("EmptyFiltersAreaText",
			typeof(string),
			  typeof(PivotStringSettings),
			  new PropertyMetadata(EmptyFiltersAreaTextDefault, EmptyFiltersAreaTextChanged));

		/// <summary>
		/// Handles EmptyFiltersAreaTextChanged
		/// </summary>
		private static void EmptyFiltersAreaTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("EmptyFiltersAreaText");
			}
		}

		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Filters area doesn't contain any data.
		/// </summary>
		/// <seealso cref="EmptyFiltersAreaTextProperty"/>
		public string EmptyFiltersAreaText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.EmptyFiltersAreaTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.EmptyFiltersAreaTextProperty, value);
			}
		}
		#endregion //EmptyFiltersAreaText

		#region EmptyMeasuresAreaText

		/// <summary>
		/// Identifies the <see cref="EmptyMeasuresAreaText"/> dependency property.
		/// </summary>
		/// <seealso cref="EmptyMeasuresAreaText"/>
		/// <seealso cref="EmptyMeasuresAreaTextChanged"/>
		public static readonly DependencyProperty EmptyMeasuresAreaTextProperty = DependencyProperty.Register("EmptyMeasuresAreaText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(EmptyMeasuresAreaTextDefault, EmptyMeasuresAreaTextChanged));

		/// <summary>
		/// Handles EmptyMeasuresAreaTextChanged
		/// </summary>
		private static void EmptyMeasuresAreaTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("EmptyMeasuresAreaText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Measures area doesn't contain any data.
		/// </summary>
		/// <seealso cref="EmptyMeasuresAreaTextProperty"/>
		public string EmptyMeasuresAreaText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.EmptyMeasuresAreaTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.EmptyMeasuresAreaTextProperty, value);
			}
		}
		#endregion //EmptyMeasuresAreaText

		#region EmptyRowsAreaText

		/// <summary>
		/// Identifies the <see cref="EmptyRowsAreaText"/> dependency property.
		/// </summary>
		/// <seealso cref="EmptyRowsAreaText"/>
		/// <seealso cref="EmptyRowsAreaTextChanged"/>
		public static readonly DependencyProperty EmptyRowsAreaTextProperty = DependencyProperty.Register("EmptyRowsAreaText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(EmptyRowsAreaTextDefault, EmptyRowsAreaTextChanged));

		/// <summary>
		/// Handles EmptyRowsAreaTextChanged
		/// </summary>
		private static void EmptyRowsAreaTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("EmptyRowsAreaText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Rows area doesn't contain any data.
		/// </summary>
		/// <seealso cref="EmptyRowsAreaTextProperty"/>
		public string EmptyRowsAreaText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.EmptyRowsAreaTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.EmptyRowsAreaTextProperty, value);
			}
		}
		#endregion //EmptyRowsAreaText

		#region FiltersAreaBackgroundText

		/// <summary>
		/// Identifies the <see cref="FiltersAreaBackgroundText"/> dependency property.
		/// </summary>
		/// <seealso cref="FiltersAreaBackgroundText"/>
		/// <seealso cref="FiltersAreaBackgroundTextChanged"/>
		public static readonly DependencyProperty FiltersAreaBackgroundTextProperty = DependencyProperty.Register("FiltersAreaBackgroundText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(FiltersAreaBackgroundTextDefault, FiltersAreaBackgroundTextChanged));

		/// <summary>
		/// Handles FiltersAreaBackgroundTextChanged
		/// </summary>
		private static void FiltersAreaBackgroundTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("FiltersAreaBackgroundText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Filters area doesn't contain any data.
		/// </summary>
		/// <seealso cref="FiltersAreaBackgroundTextProperty"/>
		public string FiltersAreaBackgroundText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.FiltersAreaBackgroundTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.FiltersAreaBackgroundTextProperty, value);
			}
		}
		#endregion //FiltersAreaBackgroundText

		#region MeasuresAreaBackgroundText

		/// <summary>
		/// Identifies the <see cref="MeasuresAreaBackgroundText"/> dependency property.
		/// </summary>
		/// <seealso cref="MeasuresAreaBackgroundText"/>
		/// <seealso cref="MeasuresAreaBackgroundTextChanged"/>
		public static readonly DependencyProperty MeasuresAreaBackgroundTextProperty = DependencyProperty.Register("MeasuresAreaBackgroundText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(MeasuresAreaBackgroundTextDefault, MeasuresAreaBackgroundTextChanged));

		/// <summary>
		/// Handles MeasuresAreaBackgroundTextChanged
		/// </summary>
		private static void MeasuresAreaBackgroundTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("MeasuresAreaBackgroundText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Measures area doesn't contain any data.
		/// </summary>
		/// <seealso cref="MeasuresAreaBackgroundTextProperty"/>
		public string MeasuresAreaBackgroundText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.MeasuresAreaBackgroundTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.MeasuresAreaBackgroundTextProperty, value);
			}
		}
		#endregion //MeasuresAreaBackgroundText

		#region PanelCollectionsAreaLabel

		/// <summary>
		/// Identifies the <see cref="PanelCollectionsAreaLabel"/> dependency property.
		/// </summary>
		/// <seealso cref="PanelCollectionsAreaLabel"/>
		/// <seealso cref="PanelCollectionsAreaLabelChanged"/>
		public static readonly DependencyProperty PanelCollectionsAreaLabelProperty = DependencyProperty.Register("PanelCollectionsAreaLabel",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(PanelCollectionsAreaLabelDefault, PanelCollectionsAreaLabelChanged));

		/// <summary>
		/// Handles PanelCollectionsAreaLabelChanged
		/// </summary>
		private static void PanelCollectionsAreaLabelChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("PanelCollectionsAreaLabel");
			}
		}
		/// <summary>
		/// Gets or sets the label that will be displayed
		/// for the Pane Collection region in the Navigation Pane.
		/// </summary>
		/// <seealso cref="PanelCollectionsAreaLabelProperty"/>
		public string PanelCollectionsAreaLabel
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.PanelCollectionsAreaLabelProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.PanelCollectionsAreaLabelProperty, value);
			}
		}
		#endregion //PanelCollectionsAreaLabel
		
		#region RowsAreaBackgroundText

		/// <summary>
		/// Identifies the <see cref="RowsAreaBackgroundText"/> dependency property.
		/// </summary>
		/// <seealso cref="RowsAreaBackgroundText"/>
		/// <seealso cref="RowsAreaBackgroundTextChanged"/>
		public static readonly DependencyProperty RowsAreaBackgroundTextProperty = DependencyProperty.Register("RowsAreaBackgroundText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(RowsAreaBackgroundTextDefault, RowsAreaBackgroundTextChanged));

		/// <summary>
		/// Handles RowsAreaBackgroundTextChanged
		/// </summary>
		private static void RowsAreaBackgroundTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("RowsAreaBackgroundText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// when the Rows area doesn't contain any data.
		/// </summary>
		/// <seealso cref="RowsAreaBackgroundTextProperty"/>
		public string RowsAreaBackgroundText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.RowsAreaBackgroundTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.RowsAreaBackgroundTextProperty, value);
			}
		}
		#endregion //RowsAreaBackgroundText

		#region UpdateLayoutButtonText

		/// <summary>
		/// Identifies the <see cref="UpdateLayoutButtonText"/> dependency property.
		/// </summary>
		/// <seealso cref="UpdateLayoutButtonText"/>
		/// <seealso cref="UpdateLayoutButtonTextChanged"/>
		public static readonly DependencyProperty UpdateLayoutButtonTextProperty = DependencyProperty.Register("UpdateLayoutButtonText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(UpdateLayoutButtonTextDefault, UpdateLayoutButtonTextChanged));

		/// <summary>
		/// Handles UpdateLayoutButtonTextChanged
		/// </summary>
		private static void UpdateLayoutButtonTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("UpdateLayoutButtonText");
			}
		}
		/// <summary>
		/// Text to be displayed inside the Update Layout button in the toolbar of the visual pivot grid designer.
		/// </summary>
		/// <seealso cref="UpdateLayoutButtonTextProperty"/>
		public string UpdateLayoutButtonText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.UpdateLayoutButtonTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.UpdateLayoutButtonTextProperty, value);
			}
		}
		#endregion //UpdateLayoutButtonText

		#region DatabasesDropDownInitialText

		/// <summary>
		/// Identifies the <see cref="DatabasesDropDownInitialText"/> dependency property.
		/// </summary>
		/// <seealso cref="DatabasesDropDownInitialText"/>
		/// <seealso cref="DatabasesDropDownInitialTextChanged"/>
		public static readonly DependencyProperty DatabasesDropDownInitialTextProperty = DependencyProperty.Register("DatabasesDropDownInitialText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(DatabasesDropDownInitialTextDefault, DatabasesDropDownInitialTextChanged));

		/// <summary>
		/// Handles DatabasesDropDownInitialTextChanged
		/// </summary>
		private static void DatabasesDropDownInitialTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("DatabasesDropDownInitialText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// in the Databases drop down in the design toolbar 
		/// when there are no databases in the current data source.
		/// </summary>
		/// <seealso cref="DatabasesDropDownInitialTextProperty"/>
		public string DatabasesDropDownInitialText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.DatabasesDropDownInitialTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.DatabasesDropDownInitialTextProperty, value);
			}
		}
		#endregion //DatabasesDropDownInitialText

		#region MeasureGroupsDropDownInitialText

		/// <summary>
		/// Identifies the <see cref="MeasureGroupsDropDownInitialText"/> dependency property.
		/// </summary>
		/// <seealso cref="MeasureGroupsDropDownInitialText"/>
		/// <seealso cref="MeasureGroupsDropDownInitialTextChanged"/>
		public static readonly DependencyProperty MeasureGroupsDropDownInitialTextProperty = DependencyProperty.Register("MeasureGroupsDropDownInitialText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(MeasureGroupsDropDownInitialTextDefault, MeasureGroupsDropDownInitialTextChanged));

		/// <summary>
		/// Handles MeasureGroupsDropDownInitialTextChanged
		/// </summary>
		private static void MeasureGroupsDropDownInitialTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("MeasureGroupsDropDownInitialText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// in the MeasureGroups drop down in the design toolbar 
		/// when there are no measure groups in the selected cube.
		/// </summary>
		/// <seealso cref="MeasureGroupsDropDownInitialTextProperty"/>
		public string MeasureGroupsDropDownInitialText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.MeasureGroupsDropDownInitialTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.MeasureGroupsDropDownInitialTextProperty, value);
			}
		}
		#endregion //MeasureGroupsDropDownInitialText

		#region FilterTreeCancelButtonText

		/// <summary>
		/// Identifies the <see cref="FilterTreeCancelButtonText"/> dependency property.
		/// </summary>
		/// <seealso cref="FilterTreeCancelButtonText"/>
		/// <seealso cref="FilterTreeCancelButtonTextChanged"/>
		public static readonly DependencyProperty FilterTreeCancelButtonTextProperty = DependencyProperty.Register("FilterTreeCancelButtonText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(FilterTreeCancelButtonTextDefault, FilterTreeCancelButtonTextChanged));

		/// <summary>
		/// Handles FilterTreeCancelButtonTextChanged
		/// </summary>
		private static void FilterTreeCancelButtonTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("FilterTreeCancelButtonText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// in the cancel button of XamPivotFilterTreeControl.
		/// </summary>
		/// <seealso cref="FilterTreeCancelButtonTextProperty"/>
		public string FilterTreeCancelButtonText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.FilterTreeCancelButtonTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.FilterTreeCancelButtonTextProperty, value);
			}
		}
		#endregion //FilterTreeCancelButtonText

		#region FilterTreeOkButtonText

		/// <summary>
		/// Identifies the <see cref="FilterTreeOkButtonText"/> dependency property.
		/// </summary>
		/// <seealso cref="FilterTreeOkButtonText"/>
		/// <seealso cref="FilterTreeOkButtonTextChanged"/>
		public static readonly DependencyProperty FilterTreeOkButtonTextProperty = DependencyProperty.Register("FilterTreeOkButtonText",
			typeof(string),
			typeof(PivotStringSettings),
			new PropertyMetadata(FilterTreeOkButtonTextDefault, FilterTreeOkButtonTextChanged));

		/// <summary>
		/// Handles FilterTreeOkButtonTextChanged
		/// </summary>
		private static void FilterTreeOkButtonTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Get the instance of this object (will be the target of the Binding).
			PivotStringSettings instance = target as PivotStringSettings;

			// Checked cast so a callback for some other object type does nothing.
			if (null != instance)
			{
				// Name must match the CLR property for bindings to update.
				instance.OnPropertyChanged("FilterTreeOkButtonText");
			}
		}
		/// <summary>
		/// Gets or sets the string that will be displayed
		/// in the OK button of XamPivotFilterTreeControl.
		/// </summary>
		/// <seealso cref="FilterTreeOkButtonTextProperty"/>
		public string FilterTreeOkButtonText
		{
			get
			{
				return (string)this.GetValue(PivotStringSettings.FilterTreeOkButtonTextProperty);
			}
			set
			{
				this.SetValue(PivotStringSettings.FilterTreeOkButtonTextProperty, value);
			}
		}
		#endregion //FilterTreeOkButtonText

		#region Private Members

		#region Default values

		/// <summary>
		/// These defaults are read once, when the static dependency property fields are
		/// initialized, so the culture in effect at that moment decides the default text for every
		/// instance.
		/// </summary>
		static private string CellTotalDefault
		{
			get
			{
				// The resource key equals the property name; renaming either means renaming both.
				return Resources.GetString("CellTotal");
			}
		}

		static private string ColumnsAreaBackgroundTextDefault
		{
			get
			{
				// Key matches the property name.
				return Resources.GetString("ColumnsAreaBackgroundText");
			}
		}

		static private string CubesDropDownInitialTextDefault
		{
			get
			{
				return Resources.GetString("CubesDropDownInitialText");
			}
		}

		static private string DeferredUpdateLayoutCheckBoxLabelDefault
		{
			get
			{
				return Resources.GetString("DeferredUpdateLayoutCheckBoxLabel");
			}
		}

		static private string DimensionsAreaBackgroundTextDefault
		{
			get
			{
				return Resources.GetString("DimensionsAreaBackgroundText");
			}
		}

		static private string EmptyColumnsAreaTextDefault
		{
			get
			{
				return Resources.GetString("EmptyColumnsAreaText");
			}
		}

		static private string EmptyFiltersAreaTextDefault
		{
			get
			{
				return Resources.GetString("EmptyFiltersAreaText");
			}
		}

		static private string EmptyMeasuresAreaTextDefault
		{
			get
			{
				return Resources.GetString("EmptyMeasuresAreaText");
			}
		}

		static private string EmptyRowsAreaTextDefault
		{
			get
			{
				return Resources.GetString("EmptyRowsAreaText");
			}
		}

		static private string FiltersAreaBackgroundTextDefault
		{
			get
			{
				return Resources.GetString("FiltersAreaBackgroundText");
			}
		}

		static private string MeasuresAreaBackgroundTextDefault
		{
			get
			{
				return Resources.GetString("MeasuresAreaBackgroundText");
			}
		}

		static private string PanelCollectionsAreaLabelDefault
		{
			get
			{
				return Resources.GetString("PanelCollectionsAreaLabel");
			}
		}

		static private string RowsAreaBackgroundTextDefault
		{
			get
			{
				return Resources.GetString("RowsAreaBackgroundText");
			}
		}

		static private string UpdateLayoutButtonTextDefault
		{
			get
			{
				return Resources.GetString("UpdateLayoutButtonText");
			}
		}

		static private string DatabasesDropDownInitialTextDefault
		{
			get
			{
				return Resources.GetString("DatabasesDropDownInitialText");
			}
		}

		static private string MeasureGroupsDropDownInitialTextDefault
		{
			get
			{
				return Resources.GetString("MeasureGroupsDropDownInitialText");
			}
		}

		static private string FilterTreeCancelButtonTextDefault
		{
			get
			{
				return Resources.GetString("FilterTreeCancelButtonText");
			}
		}

		static private string FilterTreeOkButtonTextDefault
		{
			get
			{
				return Resources.GetString("FilterTreeOkButtonText");
			}
		}


		#endregion //Default values

		#endregion //Private Members

		#region Static Internal Methods
		/// <summary>
		/// Internal method used to get resource strings from the XamPivotGrid assembly.
		/// </summary>
		/// <param name="resourceName">The key for the resource.</param>
		/// <returns></returns>
		public static string GetString(string resourceName)
		{
			// Thin wrapper so callers in this namespace can look up resource keys without
			// referring to SR directly.
			return SR.GetString(resourceName);
		}
		#endregion //Static Internal Methods
	}
}
