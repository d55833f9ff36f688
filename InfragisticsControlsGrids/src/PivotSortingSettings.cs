using System.Windows;
using Infragistics.Collections;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Class specifying settings for Sorting in the <see cref="XamPivotGrid "/>.
    /// </summary>
    public class PivotSortingSettings : PivotSettingsBase
    {
        #region Public Properties

        #region AllowSorting

        /// <summary>
        /// Identifies the AllowSorting dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty = DependencyProperty.Register("AllowSorting",
            typeof(bool),
            typeof(PivotSortingSettings), new PropertyMetadata(true, AllowSortingChanged));

        /// <summary>
        /// Gets or sets sorting operation when clicking column header.
        /// </summary>
        /// <value><b>True</b> if sorting is allow, otherwise <b>False</b>.</value>
        public bool AllowSorting
        {
            get
            {
                return (bool)this.GetValue(AllowSortingProperty);
            }
            set
            {
                this.SetValue(AllowSortingProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged; PivotSortingBaseCommand.CanExecute reads AllowSorting live.
        /// </summary>
        private static void AllowSortingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotSortingSettings pivotSortingSettings=(PivotSortingSettings)obj;
            pivotSortingSettings.OnPropertyChanged("AllowSorting");
        }
        #endregion //AllowSorting

        #region ShowSortIndicator
        /// <summary>
        /// Identifies the ShowSortIndicator dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortIndicatorProperty = DependencyProperty.Register("ShowSortIndicator",
            typeof(bool),
            typeof(PivotSortingSettings), new PropertyMetadata(true, ShowSortIndicatorChanged));

        /// <summary>
        /// Gets or sets whether sort indicator will be displayed in pivot column header.
        /// </summary>
        /// <value> True if sort indicator will be displayed in pivot column header, otherwise false.</value>
        public bool ShowSortIndicator
        {
            get
            {
                return (bool)this.GetValue(ShowSortIndicatorProperty);
            }
            set
            {
                this.SetValue(ShowSortIndicatorProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged for bindings on this settings object.
        /// </summary>
        private static void ShowSortIndicatorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotSortingSettings pivotSortingSettings = (PivotSortingSettings)obj;
            pivotSortingSettings.OnPropertyChanged("ShowSortIndicator");
        }
        #endregion //ShowSortIndicator

        #region AllowMultipleColumnSorting
        /// <summary>
        /// Identifies the AllowMultipleColumnSorting dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowMultipleColumnSortingProperty = DependencyProperty.Register("AllowMultipleColumnSorting",
            typeof(bool),
            typeof(PivotSortingSettings), new PropertyMetadata(true, AllowMultipleColumnSortingChanged));

        /// <summary>
        /// Gets or sets multiple column sorting operation.
        /// </summary>
        /// <value><b>True</b> if multiple column sorting is allow, otherwise <b>False</b>.</value>
        public bool AllowMultipleColumnSorting
        {
            get
            {
                return (bool)this.GetValue(AllowMultipleColumnSortingProperty);
            }
            set
            {
                this.SetValue(AllowMultipleColumnSortingProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged; ExecuteCommandHelper reads this value at execution time.
        /// </summary>
        private static void AllowMultipleColumnSortingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotSortingSettings pivotSortingSettings = (PivotSortingSettings)obj;
            pivotSortingSettings.OnPropertyChanged("AllowMultipleColumnSorting");
        }
        #endregion //AllowMultipleColumnSorting

        #region MultiSortingKey
        /// <summary>
        /// Identifies the MultiSortingKeyProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty MultiSortingKeyProperty =
            DependencyProperty.Register("MultiSortingKey",
            typeof(PivotMultiSortingKey),
            typeof(PivotSortingSettings), new PropertyMetadata(PivotMultiSortingKey.Control, MultiSortingKeyChanged));

        /// <summary>
        /// Gets or sets key using in multiple sorting operation.
        /// </summary>
        /// <value> Key of keyboard using in multiple sorting operation.</value>
        public PivotMultiSortingKey MultiSortingKey
        {
            get
            {
                return (PivotMultiSortingKey)this.GetValue(MultiSortingKeyProperty);
            }
            set
            {
                this.SetValue(MultiSortingKeyProperty, value);
            }
        }

        /// <summary>
        /// The notification name matches the registered name and the CLR property name,
        /// "MultiSortingKey".
        /// </summary>
        private static void MultiSortingKeyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotSortingSettings pivotSortingSettings = (PivotSortingSettings)obj;
            pivotSortingSettings.OnPropertyChanged("MultiSortingKey");
        }
        #endregion //MultiSortingKey

        #region FirstSortDirection
        /// <summary>
        /// Identifies the FirstSortingDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstSortDirectionProperty =
            DependencyProperty.Register("FirstSortDirection",
            typeof(PivotSortDirection),
            typeof(PivotSortingSettings), new PropertyMetadata(PivotSortDirection.Ascending, FirstSortDirectionChanged));

        /// <summary>
        ///  Gets or sets initial sort direction of sorting.
        /// </summary>
        /// <value>Direction of first sorting(<b>Ascending</b> or <b>Descending</b>).</value>
        public PivotSortDirection FirstSortDirection
        {
            get
            {
                return (PivotSortDirection)this.GetValue(FirstSortDirectionProperty);
            }
            set
            {
                this.SetValue(FirstSortDirectionProperty, value);
            }
        }

        /// <summary>
        /// Only raises PropertyChanged for bindings on this settings object.
        /// </summary>
        private static void FirstSortDirectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotSortingSettings pivotSortingSettings = (PivotSortingSettings)obj;
            pivotSortingSettings.OnPropertyChanged("FirstSortDirection");
        }
        #endregion //FirstSortDirection
        #endregion //Public Properties
    }
}
