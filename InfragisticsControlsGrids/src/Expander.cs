/*
 * A header-and-content control that opens and closes by switching between "Expanded" and
 * "Collapsed" visual states. The same code defines a family of settings objects that style the
 * pivot grid's rows, columns, measures and filters header areas. The expander keeps its open or
 * closed flag in a dependency property. A click on the template's expansion button flips that
 * flag, and the property's change callback drives the visual state manager with animated
 * transitions. Applying the template sets the matching state without transitions. The area
 * settings share one base whose three style properties each ask the owning grid to redraw and then
 * raise a change notification. Each area subclass only seeds its own localized text for an empty
 * area.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Defines a container for collapsing areas of content.
    /// </summary>
	[TemplateVisualState(Name = CollapsedState, GroupName = "ExpansionStates")]
    [TemplateVisualState(Name = ExpandedState, GroupName = "ExpansionStates")]
    [TemplatePart(Name = ExpansionButtonName, Type = typeof(Button))]
    public class Expander : HeaderedContentControl
    {
        #region Headerless Properties

        // IsExpanded
        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(Expander),
            new PropertyMetadata(true, IsExpandedChanged));

        /// <summary>
        /// Gets or sets whether the Expander is expanded.
        /// </summary>
		public bool IsExpanded
        {
            // Reads the registered value, which defaults to true, so a new expander starts open
            // until a style, binding or caller sets it otherwise.
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                // Writing through SetValue runs IsExpandedChanged only when the value actually
                // differs, so setting the same value again causes no visual state change.
                SetValue(IsExpandedProperty, value);
            }
        }

        #endregion // IsExpanded

        #region Headered Properties

        // HeaderBackground
        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>        
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(Expander), null);

        /// <summary>
        /// Gets or sets the background of a header.
        /// </summary>
		public Brush HeaderBackground
        {
            // No default is registered (null metadata), so this is null until a style or binding
            // supplies a brush; nothing in this class reads it, so it only takes effect where the
            // template binds to it.
            get
            {
                return (Brush)GetValue(HeaderBackgroundProperty);
            }
            set
            {
                SetValue(HeaderBackgroundProperty, value);
            }
        }

        // HeaderBorderBrush
        /// <summary>
        /// Identifies the HeaderBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderBrushProperty =
            DependencyProperty.Register("HeaderBorderBrush", typeof(Brush), typeof(Expander), null);

        /// <summary>
        /// Gets or sets the border brush of a header.
        /// </summary>
		public Brush HeaderBorderBrush
        {
            // Like HeaderBackground, it has no change callback, so a new brush reaches the screen
            // only through template bindings and never touches the expansion state.
            get
            {
                return (Brush)GetValue(HeaderBorderBrushProperty);
            }
            set
            {
                SetValue(HeaderBorderBrushProperty, value);
            }
        }

        // HeaderBorderThickness
        /// <summary>
        /// Identifies the HeaderBorderThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderThicknessProperty =
            DependencyProperty.Register("HeaderBorderThickness", typeof(Thickness), typeof(Expander), null);

        /// <summary>
        /// Gets or sets the border thickness of a header.
        /// </summary>
		public Thickness HeaderBorderThickness
        {
            get
            {
                return (Thickness)GetValue(HeaderBorderThicknessProperty);
            }
            set
            {
                // Unboxes the stored value; no change callback is registered, so changing the
                // thickness affects only template bindings.
                SetValue(HeaderBorderThicknessProperty, value);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// These names must match the VisualState names in the "ExpansionStates" group of the
        /// control template, because the visual state manager looks states up by name and does
        /// nothing when a name is not found.
        /// </summary>
        private const string ExpandedState = "Expanded";
        private const string CollapsedState = "Collapsed";
        /// <summary>
        /// The template must contain a Button with exactly this name, or no click handler is
        /// attached and the header cannot toggle the expander.
        /// </summary>
        private const string ExpansionButtonName = "ExpansionButton";

        /// <summary>
        /// Holds the current template's button; it stays null when the template has no such part,
        /// and the rest of the class then works only through IsExpanded.
        /// </summary>
        private Button _expansionButton;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Expander"/> class.
        /// </summary>
		public Expander()
        {
            // Points the control at the default style keyed by this type, which is where the
            // template with the expansion button and the visual states comes from.
            DefaultStyleKey = typeof(Expander);
        }

        /// <summary>
        /// Change callback for IsExpanded that maps the new boolean to a state name and animates
        /// the change. Before a template exists there are no states to enter, which is why
        /// OnApplyTemplate sets the state again.
        /// </summary>
        private static void IsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast and null check make the callback a no-op if it is ever raised on an
            // object that is not an Expander.
            var expander = d as Expander;
            if (expander != null)
            {
                if ((bool)e.NewValue)
                    expander.GoToState(ExpandedState, true);
                else
                    expander.GoToState(CollapsedState, true);
            }
        }

        /// <summary>
        /// When implemented in a derived class, is invoked whenever application 
        /// code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the 
        /// method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (_expansionButton != null)
            {
                _expansionButton.Click -= ExpansionButtonButtonClick;
            }

            // The as-cast leaves the field null when the part is missing or is not a Button, and
            // the null check below then skips the subscription.
            _expansionButton = GetTemplateChild(ExpansionButtonName) as Button;
            if (_expansionButton != null)
            {
                _expansionButton.Click += ExpansionButtonButtonClick;
            }

            // Brings the visual state in line with IsExpanded for the new template without
            // transitions. For example, when IsExpanded is set to false in markup, the callback
            // fires before any template exists, so this step is what actually shows the control
            // collapsed, with no closing animation on load.
            if (IsExpanded)
                GoToState(ExpandedState, false);
            else
                GoToState(CollapsedState, false);
        }

        /// <summary>
        /// Single wrapper, so both the change callback and template application call the visual
        /// state manager with this control as the target.
        /// </summary>
        private void GoToState(string stateName, bool useTransitions)
        {
            VisualStateManager.GoToState(this, stateName, useTransitions);
        }

        private void ExpansionButtonButtonClick(object sender, RoutedEventArgs e)
        {
            // Flips the dependency property instead of calling GoToState directly, so the state
            // change happens in one place, the property callback, and any binding on IsExpanded
            // sees the new value too.
            IsExpanded = !IsExpanded;
        }
    }

    /// <summary>
    /// Represents an object that defines properties used to format the header area.
    /// </summary>
	public class HeaderAreaSettings : PivotSettingsBase
    {
        #region Public Properties

        /// <summary>
        /// Identifies the <see cref="HeaderCellStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderCellStyleProperty =
            DependencyProperty.Register("HeaderCellStyle", typeof(Style), typeof(HeaderAreaSettings),
            new PropertyMetadata(HeaderCellStyleChanged));

        /// <summary>
        /// Gets or sets the style of the header cells that are contained in the associated header.
        /// </summary>
        public Style HeaderCellStyle
        {
            // Setting a new style runs HeaderCellStyleChanged, which redraws through the grid when
            // one is set.
            get { return (Style)GetValue(HeaderCellStyleProperty); }
            set { SetValue(HeaderCellStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="EmptyHeaderAreaContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptyHeaderAreaContentProperty =
            DependencyProperty.Register("EmptyHeaderAreaContent", typeof(object), typeof(HeaderAreaSettings),
            new PropertyMetadata(string.Empty, EmptyHeaderAreaContentChanged));

        /// <summary>
        /// Gets or sets the object that is displayed when there is not a dimension in the header area.
        /// </summary>
        public object EmptyHeaderAreaContent
        {
            // The metadata default is an empty string; each area subclass replaces it in its
            // constructor with localized text for that area.
            get { return GetValue(EmptyHeaderAreaContentProperty); }
            set { SetValue(EmptyHeaderAreaContentProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HeaderAreaStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderAreaStyleProperty =
            DependencyProperty.Register("HeaderAreaStyle", typeof(Style), typeof(HeaderAreaSettings),
            new PropertyMetadata(null, HeaderAreaStyleChanged));

        /// <summary>
        /// Gets or sets the control used to display a rows, columns, measures, or filters area header.
        /// </summary>
        public Style HeaderAreaStyle
        {
            get { return (Style)GetValue(HeaderAreaStyleProperty); }
            // Setting a new value runs HeaderAreaStyleChanged, which follows the same
            // redraw-then-notify pattern as the other two properties.
            set { SetValue(HeaderAreaStyleProperty, value); }
        }

        /// <summary>
        /// Handles the changed event of the HeaderCellStyle property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void HeaderCellStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast; it holds for this class and its subclasses, which are the only types
            // these callbacks are registered for.
            var settings = (HeaderAreaSettings)obj;

            // Settings may have no grid yet (Grid is null); then the redraw is skipped and only
            // the change notification goes out.
            if (settings.Grid != null)
            {
                // Asks the grid to refresh its scroll panel so header cells already on screen pick
                // up the new style.
                settings.Grid.InvalidateScrollPanel();
            }
            // Raised after the redraw and whether or not a grid is set, so anything bound to the
            // settings object still sees the new value; the name string must match the property
            // for that to work.
            settings.OnPropertyChanged("HeaderCellStyle");
        }

        /// <summary>
        /// Handles the changed event of the EmptyHeaderAreaContent property.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void EmptyHeaderAreaContentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same pattern as the cell style handler: redraw through the grid when there is one,
            // then notify by property name.
            var settings = (HeaderAreaSettings)obj;

            if (settings.Grid != null)
            {
                settings.Grid.InvalidateScrollPanel();
            }
            settings.OnPropertyChanged("EmptyHeaderAreaContent");
        }

        /// <summary>
        /// Handles the changed event of the HeaderAreaStyle property.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void HeaderAreaStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var settings = (HeaderAreaSettings)obj;

            if (settings.Grid != null)
            {
                settings.Grid.InvalidateScrollPanel();
            }
            // The notification name must stay in step with the property name, because listeners
            // match on the string.
            settings.OnPropertyChanged("HeaderAreaStyle");
        }
        #endregion
    }

    /// <summary>
    /// A settings object that contains properties that define the look and feel of the columns area.
    /// </summary>
	public class ColumnsAreaSettings : HeaderAreaSettings
    {
        #region Constructor

        #region ColumnsAreaSettings()

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnsAreaSettings"/> class.
        /// </summary>
		public ColumnsAreaSettings()
        {
            // Replaces the empty-string default with localized text looked up by key, so an empty
            // columns area shows a prompt. Because this is a local value, a style setter for
            // EmptyHeaderAreaContent does not override it, but an explicit set or binding does.
            EmptyHeaderAreaContent = Resources.GetString("EmptyColumnsAreaText");
        }

        #endregion //ColumnsAreaSettings()

        #endregion //Constructor
    }

    /// <summary>
    /// A settings object that contains properties that define the look and feel of the measures area.
    /// </summary>
	public class MeasuresAreaSettings : HeaderAreaSettings
    {
        #region MeasuresAreaSettings()

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasuresAreaSettings"/> class.
        /// </summary>
		public MeasuresAreaSettings()
        {
            // Same as the other areas, with the measures key; the value is a local value, so a
            // style setter will not replace it.
            EmptyHeaderAreaContent = Resources.GetString("EmptyMeasuresAreaText");
        }

        #endregion //MeasuresAreaSettings()
    }

    /// <summary>
    /// A settings object that contains properties that define the look and feel of the filters area.
    /// </summary>
	public class FiltersAreaSettings : HeaderAreaSettings
    {
        #region FiltersAreaSettings()

        /// <summary>
        /// Initializes a new instance of the <see cref="FiltersAreaSettings"/> class.
        /// </summary>
		public FiltersAreaSettings()
        {
            // Filters-area prompt text, looked up by key at construction.
            EmptyHeaderAreaContent = Resources.GetString("EmptyFiltersAreaText");
        }

        #endregion //FiltersAreaSettings()
    }

    /// <summary>
    /// A settings object that contains properties that define the look and feel of the rows area.
    /// </summary>
	public class RowsAreaSettings : HeaderAreaSettings
    {
        #region RowsAreaSettings()

        /// <summary>
        /// Initializes a new instance of the <see cref="RowsAreaSettings"/> class.
        /// </summary>
		public RowsAreaSettings()
        {
            // Rows-area prompt text, looked up by key at construction.
            EmptyHeaderAreaContent = Resources.GetString("EmptyRowsAreaText");
        }

        #endregion //RowsAreaSettings()
    }
}
