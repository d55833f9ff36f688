using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Base class for the thin line shown in a popup while a field is dragged over an items
    /// container; it marks where the field would be dropped.
    /// </summary>
    public abstract class ItemSeparatorBase : IItemSeparator
    {
        #region Members

        private readonly Brush _separatorBrush;
        private readonly Border _popupContent;
        private readonly Popup _popup;
        private readonly SeparatorMetrics _separatorMetrics;
        private DataTemplate _separatorTemplate;
        private int _dropIndex;

        #endregion

        #region Constructor

        /// <summary>
        /// The line is drawn in the given color until a <see cref="SeparatorTemplate"/> is set.
        /// The popup is placed relative to the application's root visual, because the derived
        /// classes work out its offsets in root visual coordinates.
        /// </summary>
        protected ItemSeparatorBase(Color separatorColor)
        {
            this._separatorBrush = new SolidColorBrush(separatorColor);
            this._separatorMetrics = new SeparatorMetrics();

            this._popupContent = new Border
            {
                Background = this._separatorBrush,
                IsHitTestVisible = false
            };

            this._popup = new Popup
            {
                Child = this._popupContent,
                Placement = PlacementMode.Relative,
                AllowsTransparency = true,
                IsHitTestVisible = false
            };

            this._dropIndex = -1;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the popup that shows the separator.
        /// </summary>
        protected Popup Popup
        {
            get { return this._popup; }
        }

        /// <summary>
        /// Gets the element shown in the popup; its size is the size of the line.
        /// </summary>
        protected FrameworkElement PopupContent
        {
            get { return this._popupContent; }
        }

        /// <summary>
        /// Gets the size of the item the separator is shown next to, which a
        /// <see cref="SeparatorTemplate"/> can bind to.
        /// </summary>
        protected SeparatorMetrics SeparatorMetrics
        {
            get { return this._separatorMetrics; }
        }

        #endregion

        #region IItemSeparator Members

        /// <summary>
        /// Gets or sets the template that draws the separator; its content is the
        /// <see cref="SeparatorMetrics"/>. Without a template a plain line is drawn.
        /// </summary>
        public DataTemplate SeparatorTemplate
        {
            get
            {
                return this._separatorTemplate;
            }
            set
            {
                this._separatorTemplate = value;

                if (value == null)
                {
                    this._popupContent.Child = null;
                    this._popupContent.Background = this._separatorBrush;
                }
                else
                {
                    this._popupContent.Child = new ContentPresenter
                    {
                        Content = this._separatorMetrics,
                        ContentTemplate = value
                    };
                    this._popupContent.Background = null;
                }
            }
        }

        /// <summary>
        /// Gets the index in the items container that the dragged item would be dropped at.
        /// </summary>
        public int DropIndex
        {
            get
            {
                return this._dropIndex;
            }
            protected set
            {
                if (this._dropIndex != value)
                {
                    this._dropIndex = value;
                    this.OnPropertyChanged("DropIndex");
                }
            }
        }

        /// <summary>
        /// Places the separator in the given items container at the item nearest to the mouse
        /// position, which is given in root visual coordinates, and shows it.
        /// </summary>
        public void Show(FrameworkElement parentControl, Point mousePosition)
        {
            if (parentControl == null)
            {
                throw new ArgumentNullException("parentControl");
            }

            this._popup.PlacementTarget = Application.Current.RootVisual;
            this.ArrangePopup(parentControl, mousePosition);
        }

        /// <summary>
        /// Hides the separator.
        /// </summary>
        public void Hide()
        {
            this._popup.IsOpen = false;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property of the separator has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the given property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Works out the popup position, the size of the line and the <see cref="DropIndex"/>,
        /// and opens or closes the popup.
        /// </summary>
        /// <param name="itemsContainer">The items control or panel the item is dragged over.</param>
        /// <param name="mousePosition">The mouse position in root visual coordinates.</param>
        protected abstract void ArrangePopup(FrameworkElement itemsContainer, Point mousePosition);

        /// <summary>
        /// Returns the first visual descendant of the given type, searching depth first, or null.
        /// </summary>
        protected static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                T result = (child as T) ?? GetVisualChild<T>(child);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        #endregion
    }
}
