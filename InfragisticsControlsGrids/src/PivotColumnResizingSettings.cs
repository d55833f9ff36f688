using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Class specifying settings for column resizing used in <see cref="XamPivotGrid"/>.
    /// </summary>
    public class PivotColumnResizingSettings : PivotSettingsBase
    {
        #region Members

        /// <summary>
        /// The indicator and its popup are created once per settings object and reused for every
        /// resize, so they are readonly.
        /// </summary>
        private readonly PivotResizingIndicator _indicator;
        private readonly Popup _indicatorContainer;
        private double _minColumnWidth;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// Instantiates new instance of PivotColumnResizingSettings
        /// </summary>
        public PivotColumnResizingSettings()
        {
            // The popup hosts the indicator so it can be drawn above the grid content during a
            // drag.
            _indicatorContainer = new Popup();
            // The offsets are worked out relative to the data rows panel that hosts the popup.
            _indicatorContainer.Placement = PlacementMode.Relative;
            _indicator = new PivotResizingIndicator();
            _indicatorContainer.Child = _indicator;

            // Goes through the property setter, which accepts any value of zero or more; the
            // default is 5.
            this.MinColumnWidth = 5;
        }

        #endregion //Constructor

        #region Public Properties

        #region IndicatorStyle
        /// <summary>
        /// Identifies the IndicatorStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty IndicatorStyleProperty = DependencyProperty.Register("IndicatorStyle",
            typeof(Style),
            typeof(PivotColumnResizingSettings), new PropertyMetadata(IndicatorStyleChanged));

        /// <summary>
        /// Gets or sets style of element whch represent column size indicator.
        /// </summary>
        /// <value>Style of element whch represent column size indicator.</value>
        public Style IndicatorStyle
        {
            get
            {
                return (Style)this.GetValue(IndicatorStyleProperty);
            }
            set
            {
                this.SetValue(IndicatorStyleProperty, value);
            }
        }

        /// <summary>
        /// Forwards the dependency property change as a PropertyChanged notification so bindings on
        /// this notifier refresh; the indicator itself picks up the new style lazily in Indicator.
        /// </summary>
        private static void IndicatorStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotColumnResizingSettings pivotColumnResizingSettings =  (PivotColumnResizingSettings)obj;
            pivotColumnResizingSettings.OnPropertyChanged("IndicatorStyle");
        }
        #endregion //IndicatorStyle

        #region AllowColumnResizing
        /// <summary>
        /// Identifies the AllowColumnResizing dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowColumnResizingTypeProperty =
            DependencyProperty.Register("AllowColumnResizing",
            typeof(PivotColumnResizingType),
            typeof(PivotColumnResizingSettings), new PropertyMetadata(PivotColumnResizingType.Immediate, AllowColumnResizingChanged));

        /// <summary>
        /// Gets or sets type of column resizing.
        /// </summary>
        /// <value>Type of column resizing.</value>
        public PivotColumnResizingType AllowColumnResizing
        {
            get
            {
                return (PivotColumnResizingType)this.GetValue(AllowColumnResizingTypeProperty);
            }
            set
            {
                this.SetValue(AllowColumnResizingTypeProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged; the resizing behaviour reads the current value when it is
        /// next needed.
        /// </summary>
        private static void AllowColumnResizingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotColumnResizingSettings pivotColumnResizingSettings = (PivotColumnResizingSettings)obj;
            pivotColumnResizingSettings.OnPropertyChanged("AllowColumnResizing");
        }
        #endregion //AllowColumnResizing

        #region AllowDoubleClickToSize
        /// <summary>
        /// Identifies the AllowDoubleClickToSize dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowDoubleClickToSizeProperty = DependencyProperty.Register("AllowDoubleClickToSize",
            typeof(bool),
            typeof(PivotColumnResizingSettings), new PropertyMetadata(true, AllowDoubleClickToSizeChanged));

        /// <summary>
        /// Gets or sets operation of adjusting column width to fit columns contents, by double clicking on the resizing grip.
        /// </summary>
        /// <value><b>True</b> if adjusting column width to fit columns contents,by double clicking on the resizing grip,otherwise <b>false</b>.</value>
        public bool AllowDoubleClickToSize
        {
            get
            {
                return (bool)this.GetValue(AllowDoubleClickToSizeProperty);
            }
            set
            {
                this.SetValue(AllowDoubleClickToSizeProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged; PivotCellBase.OnCellDoubleClick reads this value at the
        /// time of the double click.
        /// </summary>
        private static void AllowDoubleClickToSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotColumnResizingSettings pivotColumnResizingSettings = (PivotColumnResizingSettings)obj;
            pivotColumnResizingSettings.OnPropertyChanged("AllowDoubleClickToSize");
        }
        #endregion //AllowDoubleClickToSize

        #region AllowMultipleColumnResize
        /// <summary>
        /// Identifies the AllowMultipleColumnResize dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowMultipleColumnResizeProperty = DependencyProperty.Register("AllowMultipleColumnResize",
            typeof(bool),
            typeof(PivotColumnResizingSettings), new PropertyMetadata(true, AllowMultipleColumnResizeChanged));

        /// <summary>
        /// Gets or sets operation of adjusting width of multiple selected columns.
        /// </summary>
        /// <value><b>True</b> if adjusting width of multiple selected columns is allow, otherwise <b>false</b>.</value>
        public bool AllowMultipleColumnResize
        {
            get
            {
                return (bool)this.GetValue(AllowMultipleColumnResizeProperty);
            }
            set
            {
                this.SetValue(AllowMultipleColumnResizeProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged; PivotCellBase.OnCellDoubleClick reads this value when
        /// deciding whether selected columns are reset too.
        /// </summary>
        private static void AllowMultipleColumnResizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotColumnResizingSettings pivotColumnResizingSettings = (PivotColumnResizingSettings)obj;
            pivotColumnResizingSettings.OnPropertyChanged("AllowMultipleColumnResize");
        }
        #endregion //AllowMultipleColumnResize

        #region AllowCellAreaResizing
        /// <summary>
        /// Identifies the AllowCellAreaResizing dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowCellAreaResizingProperty = DependencyProperty.Register("AllowCellAreaResizing",
            typeof(bool),
            typeof(PivotColumnResizingSettings), new PropertyMetadata(false, AllowCellAreaResizingChanged));

        /// <summary>
        /// Gets or sets operation of adjusting column width resize gripper appears in the entire cell area.
        /// </summary>
        /// <value><b>True</b> if column width resize gripper appears in the entire cell area is allow, otherwise <b>false</b>.</value>
        public bool AllowCellAreaResizing
        {
            get
            {
                return (bool)this.GetValue(AllowCellAreaResizingProperty);
            }
            set
            {
                this.SetValue(AllowCellAreaResizingProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged for bindings on this settings object.
        /// </summary>
        private static void AllowCellAreaResizingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotColumnResizingSettings pivotColumnResizingSettings = (PivotColumnResizingSettings)obj;
            pivotColumnResizingSettings.OnPropertyChanged("AllowCellAreaResizing");
        }
        #endregion //AllowCellAreaResizing

        #region MinColumnWidth

        /// <summary>
        /// Gets or sets the minimum width of the column.
        /// </summary>
        /// <value>The minimum width of the column. The default value is 5 pixels.</value>
        public double MinColumnWidth
        {
            get
            {
                return _minColumnWidth;
            }
            set
            {
                // Negative values are ignored silently and the previous minimum is kept, so for
                // example setting -3 after 5 leaves 5. Zero is accepted.
                if (value < 0)
                {
                    return;
                }
                _minColumnWidth = value;
            }
        }

        #endregion //MinColumnWidth

        #region Indicator

        /// <summary>
        /// Gets the resize indicator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotResizingIndicator Indicator
        {
            // The style is synchronised on every read instead of in IndicatorStyleChanged, so the
            // indicator always carries the current IndicatorStyle before it is shown.
            get
            {
                Style style = this.IndicatorStyle;
                // Assigning only when it differs avoids reapplying the same style and its template
                // on each access.
                if (_indicator.Style != style)
                {
                    _indicator.Style = style;
                }
                return _indicator;
            }
        }

        #endregion //Indicator

        #region IndicatorContainer

        /// <summary>
        /// Gets the indicator container.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Controls.Primitives.Popup IndicatorContainer
        {
            get { return _indicatorContainer; }
        }
        #endregion
        #endregion //Public Properties
    }
}
