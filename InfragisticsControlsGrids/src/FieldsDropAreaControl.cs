using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.DragDrop;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// An area of the <see cref="XamPivotGrid"/> that lists the fields of one of the data source's
    /// areas (rows, columns, filters or measures) and takes the fields dropped on it.
    /// </summary>
    /// <remarks>
    /// Each field is shown by a <see cref="FieldItemControl"/>. While the area has no fields it
    /// shows its <see cref="EmptyContent"/>.
    /// </remarks>
    public abstract class FieldsDropAreaControl : ItemsControl
    {
        #region Members

        private XamPivotGrid _grid;

        #endregion

        #region Constructor

        /// <summary>
        /// Makes the area a drop target on the channels of the fields it takes, marks it with its
        /// <see cref="DropTargetType"/> and gives it the separator that shows where a dragged
        /// field would be dropped.
        /// </summary>
        protected FieldsDropAreaControl()
        {
            this.DefaultStyleKey = typeof(FieldsDropAreaControl);

            DropTarget dropTarget = new DropTarget
            {
                IsDropTarget = true,
                DropTargetMarkerBrush = new SolidColorBrush(Colors.Green)
            };

            // Hierarchies travel on the Rows, Columns and Filters channels, measures on the
            // Measures channel and the measures list on the MeasureList channel.
            switch (this.DropTargetType)
            {
                case PivotPartType.Rows:
                case PivotPartType.Columns:
                    dropTarget.DropChannels.Add("MeasureList");
                    dropTarget.DropChannels.Add("Rows");
                    dropTarget.DropChannels.Add("Columns");
                    dropTarget.DropChannels.Add("Filters");
                    break;
                case PivotPartType.Filters:
                    dropTarget.DropChannels.Add("Rows");
                    dropTarget.DropChannels.Add("Columns");
                    dropTarget.DropChannels.Add("Filters");
                    break;
                case PivotPartType.Measures:
                    dropTarget.DropChannels.Add("Measures");
                    break;
            }

            DragDropManager.SetDropTarget(this, dropTarget);
            XamPivotGrid.SetPivotPartType(this, this.DropTargetType);
            ItemsSeparatorProvider.SetSeparator(this, new PanelItemsSeparator());
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="EmptyContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptyContentProperty = DependencyProperty.Register(
            "EmptyContent",
            typeof(object),
            typeof(FieldsDropAreaControl),
            new PropertyMetadata(null));

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the content shown while the area has no fields.
        /// </summary>
        public object EmptyContent
        {
            get { return this.GetValue(EmptyContentProperty); }
            set { this.SetValue(EmptyContentProperty, value); }
        }

        /// <summary>
        /// Gets the area of the data source whose fields this control shows and takes.
        /// </summary>
        public abstract PivotPartType DropTargetType { get; }

        /// <summary>
        /// Gets or sets the grid that owns the area.
        /// </summary>
        /// <remarks>
        /// The area lists the fields of the same-named area of the grid's
        /// <see cref="XamPivotGrid.DataSource"/>, and follows the data source when it is replaced.
        /// </remarks>
        public XamPivotGrid Grid
        {
            get
            {
                return this._grid;
            }
            set
            {
                this._grid = value;

                if (value == null)
                {
                    this.ClearValue(ItemsSourceProperty);
                    return;
                }

                // The area names of PivotPartType are the names of the data source's areas, for
                // example DataSource.Rows for PivotPartType.Rows.
                Binding binding = new Binding("DataSource." + this.DropTargetType)
                {
                    Source = value
                };
                this.SetBinding(ItemsSourceProperty, binding);

                this.ItemContainerStyle = this.ResolveAreaSettings(value).HeaderCellStyle;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Applies the area settings' styles when they change.
        /// </summary>
        internal void DropAreaSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HeaderAreaSettings settings = sender as HeaderAreaSettings;
            if (settings == null)
            {
                return;
            }

            if (e.PropertyName == "HeaderAreaStyle")
            {
                // Without an area style the control goes back to its default style.
                if (settings.HeaderAreaStyle != null)
                {
                    this.Style = settings.HeaderAreaStyle;
                }
                else
                {
                    this.ClearValue(StyleProperty);
                }
            }
            else if (e.PropertyName == "HeaderCellStyle")
            {
                this.ItemContainerStyle = settings.HeaderCellStyle;
            }
        }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Each field is shown by a <see cref="FieldItemControl"/>.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new FieldItemControl();
        }

        /// <summary>
        /// A <see cref="FieldItemControl"/> placed in the area is its own container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is FieldItemControl;
        }

        /// <summary>
        /// Tells the field's control which area shows it.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            FieldItemControl fieldItemControl = element as FieldItemControl;
            if (fieldItemControl != null)
            {
                fieldItemControl.Owner = this;
            }
        }

        #endregion

        #region Private Methods

        private HeaderAreaSettings ResolveAreaSettings(XamPivotGrid grid)
        {
            switch (this.DropTargetType)
            {
                case PivotPartType.Rows:
                    return grid.RowsAreaSettings;
                case PivotPartType.Columns:
                    return grid.ColumnsAreaSettings;
                case PivotPartType.Filters:
                    return grid.FiltersAreaSettings;
                default:
                    return grid.MeasuresAreaSettings;
            }
        }

        #endregion
    }
}
