using System.Windows;
using System.Windows.Controls;
using System;
using Infragistics.Olap;

namespace  Infragistics.Controls.Grids
{
	/// <summary>
	/// Represents interface for the configuration of a <see cref="IPivotDataSource"/>.
	/// </summary>
	[TemplateVisualState(GroupName = "DataSourceTypeVisualParts", Name = "FlatDataSource")]
	[TemplateVisualState(GroupName = "DataSourceTypeVisualParts", Name = "Normal")]
    public class XamPivotDataSelector : Control, IPivotViewModel, IPivotStringSetting
    {
		private bool _isTemplateApplied;
		private bool _isLayoutUpdated;
		private PivotStringSettings _setting;

		/// <summary>
		/// Creates an instance of <see cref="XamPivotDataSelector"/> class.
		/// </summary>
        public XamPivotDataSelector()
        {

            this.DefaultStyleKey = typeof(XamPivotDataSelector);
            
            this.LayoutUpdated += new EventHandler(XamPivotDataSelector_LayoutUpdated);
			_setting = new PivotStringSettings();
        }


        #region Public properties

		#region DataSource Property

		/// <summary>
		/// Identifies the XamPivotDataSelector.DataSource dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource",
			typeof(IOlapViewModel), typeof(XamPivotDataSelector),
			new PropertyMetadata(new PropertyChangedCallback(DataSourceChanged)));

		/// <summary>
		/// Gets or sets the current <see cref="IOlapViewModel"/> of <see cref="XamPivotDataSelector"/>.
		/// </summary>
		public Infragistics.Olap.IOlapViewModel DataSource
		{
			get
			{
				return (Infragistics.Olap.IOlapViewModel)GetValue(DataSourceProperty);
			}
			set
			{
				SetValue(DataSourceProperty, value);
			}
		}

		/// <summary>
		/// Before the first layout pass only the visual state is updated, and the load happens in
		/// the layout handler. A null new value sets no state, so the previous state stays.
		/// </summary>
		private static void DataSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			XamPivotDataSelector selector = obj as XamPivotDataSelector;
			IOlapViewModel viewModel = e.NewValue as IOlapViewModel;
			if (selector != null)
			{
				selector.ChangeVisualState();
				if (selector._isLayoutUpdated)
				{
					if (viewModel != null)
					{
						viewModel.LoadSchemaAsync();
					}
				}
			}
		}

		/// <summary>
		/// Runs on the first layout pass only, because it unsubscribes itself. Schema loading waits
		/// for this pass so it does not start before the control is laid out.
		/// </summary>
		private void XamPivotDataSelector_LayoutUpdated(object sender, EventArgs e)
		{
			// Applying the template here, before the first load, means the visual state and
			// template parts exist first. ChangesSuppressed is set on either side so that applying
			// the template does not push changes into the source.
			if (!_isTemplateApplied)
			{
				if (DataSource != null)
				{
					DataSource.ChangesSuppressed = true;
				}
				this.ApplyTemplate(); // Apply Template while loading, if not called already.
				if (DataSource != null)
				{
					DataSource.ChangesSuppressed = false;
				}
			}
			// The handler is removed before the flag is set, so every later source change loads
			// its schema through DataSourceChanged.
			this.LayoutUpdated -= new EventHandler(XamPivotDataSelector_LayoutUpdated);
			_isLayoutUpdated = true;
			if (DataSource != null)
			{
				DataSource.LoadSchemaAsync();
			}
		}

		#endregion

		#endregion //Public properties

        #region Template properties

        /// <summary>
        /// Applies the default Control template while loading this data selector. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
			_isTemplateApplied = true;
			ChangeVisualState();
        }

		/// <summary>
		/// Changes the visual states of the Data selector based on the Data source type.
		/// </summary>
		protected virtual void ChangeVisualState()
		{
			// With no source the current visual state is left as it is.
			if (DataSource != null)
			{
				string stateName = "Normal";
				// The type is resolved by name at run time, so no assembly reference is needed. If
				// it cannot be resolved, GetType returns null and the state stays "Normal".
				string assemblyQualifiedName = "Infragistics.Olap.FlatData.FlatDataSource, DalbeLor.Olap.FlatData.v10.3, Version=10.3.20103.135, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
				Type flatDataSourceType = Type.GetType(assemblyQualifiedName);
				if (flatDataSourceType != null && flatDataSourceType.IsAssignableFrom(DataSource.GetType()))
				{
					stateName = "FlatDataSource";
				}
				VisualStateManager.GoToState(this, stateName, false);
			}
		} 
        #endregion

		#region IPivotStringSetting Members

		/// <summary>
		/// Gets or sets the settings for strings used in PivotGrid UI.
		/// </summary>
		public PivotStringSettings StringSetting
		{
			get { return _setting; }
			// Null is not rejected here.
			set { _setting = value; }
		}

		#endregion
    }
}
