/*
 * Tracks and places drop separators for drag-and-drop. The Separator attached property stores an
 * IItemSeparator on an element. When that element is an ItemsControl, the separator is also
 * recorded in a static table that maps each separator to the ItemsControls using it; every entry
 * is held through WeakReference, so the table does not keep separators or controls alive. The
 * ShowSeparator overloads set, create or reuse a parent's separator and call its Show.
 * PanelItemsSeparator then uses the mouse position and the children of the items panel to work out
 * where a thin line should appear and which index the drop would go to.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Lookup helpers that compare WeakReference targets by reference and remove entries whose
    /// targets have been collected as they go.
    /// </summary>
    internal static class WeakReferenceExtensions
    {
        #region IList<WeakReference> helper methods
        public static void Add(this IList<WeakReference> list, UIElement item)
        {
            list.Add(new WeakReference(item));
        }

        public static bool Contains(this IList<WeakReference> list, UIElement item)
        {
            // Walks backwards so that RemoveAt on a dead entry does not shift entries not yet
            // visited; it stops at the first match, so dead entries at lower indices survive that
            // call.
            for(int i = list.Count - 1; i > -1; i--)
            {
                if (list[i].Target == null)
                {
                    list.RemoveAt(i);
                    continue;
                }

                if (list[i].Target == item)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every entry whose target is item and every dead entry; when item is absent, live
        /// entries stay untouched.
        /// </summary>
        public static void Remove(this IList<WeakReference> list, UIElement item)
        {
            for (int i = list.Count - 1; i > -1; i--)
            {
                if (list[i].Target == null || list[i].Target == item)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
        }
        #endregion

        #region IDictionary<WeakReference, IList<WeakReference>> helper methods
        /// <summary>
        /// Each element of value is wrapped separately, so the stored list holds weak references
        /// even when a list of strong ones is passed. The key wrapper is new each time, so
        /// Dictionary.Add never sees a duplicate key even for an object already present, and
        /// callers must check first.
        /// </summary>
        public static void Add(this Dictionary<WeakReference, IList<WeakReference>> list, object key, IList value)
        {
            List<WeakReference> references = new List<WeakReference>();
            foreach (var obj in value)
            {
                references.Add(new WeakReference(obj));
            }

            list.Add(new WeakReference(key), references);
        }

        public static void Remove(this Dictionary<WeakReference, IList<WeakReference>> list, object key)
        {
            // Keys are copied first because removing from a Dictionary while enumerating its Keys
            // throws.
            var refs = list.Keys.ToList();
            for (int i = refs.Count - 1; i > -1; i--)
            {
                if (refs[i].Target == null || refs[i].Target == key)
                {
                    list.Remove(refs[i]);
                    continue;
                }
            }
        }

        public static bool ContainsKey(this Dictionary<WeakReference, IList<WeakReference>> list, object key)
        {
            var refs = list.Keys.ToList();
            for (int i = refs.Count - 1; i > -1; i--)
            {
                if (refs[i].Target == null)
                {
                    list.Remove(refs[i]);
                    continue;
                }

                if (refs[i].Target == key)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search over the keys by target identity; a matching key whose list is null does
        /// not count as found, and the search continues.
        /// </summary>
        public static bool TryGetValue(this Dictionary<WeakReference, IList<WeakReference>> list, object key, out IList<WeakReference> items )
        {
            items = null;
            var refs = list.Keys.ToList();
            for (int i = refs.Count - 1; i > -1; i--)
            {
                if (refs[i].Target == null)
                {
                    list.Remove(refs[i]);
                    continue;
                }

                if (refs[i].Target == key)
                {
                    items = list[refs[i]];
                    if (items != null)
                    return true;
                }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Provides information about the number of items in the collection and determines where in the items
    /// collection the dragged element should be dropped in.
    /// </summary>
    public static class ItemsSeparatorProvider
    {
        /// <summary>
        /// Maps each separator to the ItemsControls it is set on; it is static, so all controls in
        /// the application share it.
        /// </summary>
        private static Dictionary<WeakReference, IList<WeakReference>> _separatorControls = new Dictionary<WeakReference, IList<WeakReference>>();

        /// <summary>
        /// Identifies the AttachedProperty Separator.
        /// </summary>
        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.RegisterAttached(
            "Separator",
            typeof(IItemSeparator),
            typeof(ItemsSeparatorProvider),
            new PropertyMetadata(OnSeparatorChanged)
            );

        /// <summary>
        /// Only ItemsControls are tracked; setting the property on any other element stores the
        /// value without registering or hiding anything. The new separator is registered before the
        /// old one is hidden and unregistered.
        /// </summary>
        private static void OnSeparatorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var host = obj as ItemsControl;

            if (host != null)
            {
                if (e.NewValue != null)
                {
                    var newSeparator = e.NewValue as IItemSeparator;

                    if (newSeparator != null)
                    {
                        RegisterSeparatorForItemsControl(newSeparator, host);
                    }
                }
                if (e.OldValue != null)
                {
                    var oldSeparator = e.OldValue as IItemSeparator;

                    if (oldSeparator != null)
                    {
                        oldSeparator.Hide();

                        UnregisterSeparatorForItemsControl(oldSeparator, host);
                    }
                }


            }
        }

        /// <summary>
        /// Gets a DependencyObject equal to the value of the Separator DependencyProperty.
        /// </summary>
        public static IItemSeparator GetSeparator(DependencyObject obj)
        {
            return (IItemSeparator)obj.GetValue(SeparatorProperty);
        }

        /// <summary>
        /// Sets the value of the Separator DependencyProperty to that of a DependencyObject.
        /// </summary>
        public static void SetSeparator(DependencyObject obj, IItemSeparator value)
        {
            obj.SetValue(SeparatorProperty, value);
        }

        /// <summary>
        /// Shows the specified separtor in the specified parent component and returns the previous separator if any.
        /// </summary>
        public static IItemSeparator ShowSeparator(
            FrameworkElement parentControl,
            Point mousePosition,
            IItemSeparator separator)
        {
            var currentSeparatorItem = GetSeparator(parentControl);

            // Writing only on a change means the previous separator is hidden and unregistered
            // through OnSeparatorChanged only when it is really replaced, and only if the parent
            // is an ItemsControl.
            if (currentSeparatorItem != separator)
            {
                SetSeparator(parentControl, separator);
            }

            separator.Show(parentControl, mousePosition);

            // Returns the previous separator, or null, even when it is the same one now shown.
            return currentSeparatorItem;
        }

        /// <summary>
        /// Shows the previously registered seperator for the specified parent control. Returns the separator that was shown.
        /// </summary>
        public static IItemSeparator ShowSeparator(
            FrameworkElement parentControl,
            Point mousePosition)
        {
            var currentSeparatorItem = GetSeparator(parentControl);

            // Only a separator registered through an ItemsControl counts; otherwise nothing is
            // shown or hidden and the stored value is still returned. Every other live registered
            // separator is hidden first, so among registered separators only this one remains
            // shown.
            if (currentSeparatorItem != null && _separatorControls.ContainsKey(currentSeparatorItem))
            {
                foreach (var separatorReference in _separatorControls.Keys)
                {
                    var separator = separatorReference.Target as IItemSeparator;

                    if (separator != null && !separator.Equals(currentSeparatorItem))
                    {
                        separator.Hide();
                    }
                }

                currentSeparatorItem.Show(parentControl, mousePosition);
            }

            return currentSeparatorItem;
        }

        /// <summary>
        /// Shows a separator of the specified type on the specified parent control.
        /// </summary>
        public static IItemSeparator ShowSeparator(
            FrameworkElement parentControl,
            Point mousePosition,
            Type separatorType,
            params object[] constructorParameters)
        {
            var currentSeparatorItem = GetSeparator(parentControl);

            // An existing separator takes priority: separatorType and constructorParameters are
            // ignored, and the two-argument overload shows the existing one.
            if (currentSeparatorItem != null)
            {
                ShowSeparator(parentControl, mousePosition);
                return currentSeparatorItem;
            }

            if (typeof(IItemSeparator).IsAssignableFrom(separatorType))
            {
                // The constructor is chosen by the runtime types of the arguments. For example,
                // PanelItemsSeparator with one Color argument selects its Color constructor, and
                // with no arguments the parameterless one, which uses DarkGray. A null argument
                // makes GetType throw NullReferenceException.
                Type[] paramsArr = (constructorParameters == null) ? new Type[] {} : new Type[constructorParameters.Length];

                if (constructorParameters != null)
                {
                    for (int i = 0; i < constructorParameters.Length; i++)
                    {
                        paramsArr[i] = constructorParameters[i].GetType();
                    }
                }

                var constructor = separatorType.GetConstructor(paramsArr);

                if (constructor != null)
                {
                    currentSeparatorItem = (IItemSeparator)constructor.Invoke(constructorParameters);
                    ShowSeparator(parentControl, mousePosition, currentSeparatorItem);

                    return currentSeparatorItem;
                }
            }

            // Returns null when separatorType does not implement IItemSeparator or has no matching
            // public constructor.
            return null;
        }

        private static void RegisterSeparatorForItemsControl(IItemSeparator separator, ItemsControl itemsControl)
        {
            // Adds itemsControl to the separator's list unless it is already there; the first
            // registration creates the entry, and the Add helper turns the list into weak
            // references.
            IList<WeakReference> registeredControls;

            if (_separatorControls.TryGetValue(separator, out registeredControls))
            {
                if (!registeredControls.Contains(itemsControl))
                {
                   registeredControls.Add(itemsControl);
                }
            }
            else
            {
                var list = new List<ItemsControl>() {itemsControl };
                _separatorControls.Add(separator, list);
            }
        }

        private static void UnregisterSeparatorForItemsControl(IItemSeparator separator, ItemsControl itemsControl)
        {
            // The separator's entry stays in the table even when its list becomes empty.
            IList<WeakReference> registeredControls;

            if (_separatorControls.TryGetValue(separator, out registeredControls))
            {
                if (registeredControls.Contains(itemsControl))
                {
                    registeredControls.Remove(itemsControl);
                }
            }

        }
    }

    /// <summary>
    /// Provides information about metric properties on a separator.
    /// </summary>
    public class SeparatorMetrics : DependencyObject
    {
        /// <summary>
        /// Identifies the Width DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            "Width", typeof (double), typeof (SeparatorMetrics), null
            );

        /// <summary>
        /// Identifies the Height DependencyProperty
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register(
            "Height", typeof (double), typeof (SeparatorMetrics), null
            );

        /// <summary>
        /// Gets or sets the width of the separator when shown.
        /// </summary>
        public double Width
        {
            get
            {
                // Both properties are registered without metadata, so they read 0 until
                // ArrangePopup sets them.
                return (double) GetValue(WidthProperty);
            }
            set
            {
                SetValue(WidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the height of a separator when shown.
        /// </summary>
        public double Height
        {
            get
            {
                return (double) GetValue(HeightProperty);
            }
            set
            {
                SetValue(HeightProperty, value);
            }
        }
    }

    /// <summary>
    /// Provides information about the number of items in a panel, and where in the items
    /// collection the dragged item should be dropped.
    /// </summary>
    public class PanelItemsSeparator : ItemSeparatorBase
    {
        /// <summary>
        /// Kept between calls and updated only for StackPanel and VirtualizingStackPanel, so any
        /// other panel is laid out with the orientation last seen, which starts as Vertical.
        /// </summary>
        private Orientation _panelOrientation = Orientation.Vertical;

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the PanelItemsSeparator class.
        /// </summary>
        public PanelItemsSeparator(Color separatorColor):base(separatorColor)
        {

        }

        /// <summary>
        /// Instantiates a new instance of the PanelItemsSeparator class.
        /// </summary>
        public PanelItemsSeparator():base(Colors.DarkGray)
        {
            
        }

        #endregion
       
        #region Public Interface
        /// <summary>
        /// Performs the calculations for drawing the separator.
        /// </summary>
        protected override void ArrangePopup(FrameworkElement itemsContainer, Point mousePosition)
        {
            // Child positions are converted into root-visual coordinates, so mousePosition must be
            // given in the same coordinate space.
            var rootVisual = Application.Current.RootVisual;
            var panel = GetPanel(itemsContainer);

            if (panel == null)
            {
                // An items container whose panel cannot be found leaves the popup and DropIndex
                // unchanged.
                return;
            }

            if (panel is VirtualizingStackPanel)
            {
                _panelOrientation =((VirtualizingStackPanel)panel).Orientation;
            }

            if (panel is StackPanel)
            {
                _panelOrientation = ((StackPanel)panel).Orientation;
            }

            // Positions are compared in layout units; popup offsets and the popup child's scale
            // are multiplied by the browser zoom factor.
            double zoom = Application.Current.Host.Content.ZoomFactor;

            var tmpPos = new Point(0, 0);
            Point childOffset = new Point(0, 0);
            

            UIElement dragElement = null;
            // dragElementIndex counts the children visited; dragIndex stays -1 when no rule
            // matches, for example when the mouse is above the first child.
            int dragElementIndex = -1;
            int dragIndex = -1;

            // Non-null when layout clips the panel; its bounds then limit the length of the
            // separator.
            var clip = System.Windows.Controls.Primitives.LayoutInformation.GetLayoutClip(panel);

            if (_panelOrientation == Orientation.Vertical)
            {
                // A child whose bottom lies above the mouse sets the drop index to the end of the
                // list and moves the line below that child, then the next child is checked. The
                // first child that contains the mouse decides: its upper half drops before it, its
                // lower half after it. Example with three children 20 high at Y 0, 20 and 40:
                // mouse Y 25 gives index 1 with the line at 20, Y 35 gives 2 at 40, and Y 70 gives
                // 3 at 60, each offset times zoom.
                foreach (UIElement child in panel.Children)
                {
                    dragElement = child;

                    childOffset = child.TransformToVisual(rootVisual).Transform(tmpPos);
                    dragElementIndex++;
                    if (mousePosition.Y > childOffset.Y + child.DesiredSize.Height)
                    {
                        dragIndex = panel.Children.Count;
                        this.Popup.VerticalOffset = (childOffset.Y + child.DesiredSize.Height) * zoom;
                        continue;
                    }

                    if (mousePosition.Y >= childOffset.Y && mousePosition.Y < childOffset.Y + child.DesiredSize.Height / 2)
                    {
                        dragIndex = dragElementIndex;
                        this.Popup.VerticalOffset = childOffset.Y * zoom;
                        break;
                    }
                    else if (mousePosition.Y >= childOffset.Y && mousePosition.Y >= childOffset.Y + child.DesiredSize.Height / 2)
                    {
                        dragElementIndex++;
                        dragIndex = dragElementIndex;
                        this.Popup.VerticalOffset = (childOffset.Y + child.DesiredSize.Height) * zoom;
                        break;
                    }
                }

                // For a virtualizing panel, the index among realized children is mapped to an
                // index in the items collection through the ItemContainerGenerator; an index equal
                // to the child count is mapped to the item after the last realized child.
                var virtualizingPanel = panel as VirtualizingPanel;

                if (virtualizingPanel != null)
                {
                    if (dragIndex < virtualizingPanel.Children.Count)
                    {
                        var generatorPosition = new System.Windows.Controls.Primitives.GeneratorPosition(dragIndex, 0);
                        dragIndex = virtualizingPanel.ItemContainerGenerator.IndexFromGeneratorPosition(generatorPosition);
                    }
                    else
                    {
                        var generatorPosition = new System.Windows.Controls.Primitives.GeneratorPosition(virtualizingPanel.Children.Count - 1, 1);
                        dragIndex = virtualizingPanel.ItemContainerGenerator.IndexFromGeneratorPosition(generatorPosition);
                    }
                }

                // dragElement is the last child visited, so it is null only when the panel has no
                // children, and then the popup closes.
                if (dragElement != null)
                {
                    var dragFrameworkElement = (FrameworkElement) dragElement;
                    var separatorWidth = itemsContainer.ActualWidth;

                    if (clip != null)
                    {
                        separatorWidth = clip.Bounds.Width;
                    }


                    this.Popup.HorizontalOffset = childOffset.X * zoom;
                    this.PopupContent.Width = separatorWidth;
                    this.PopupContent.Height = 1.5;

                    this.SeparatorMetrics.Width = separatorWidth;
                    this.SeparatorMetrics.Height = dragFrameworkElement.ActualHeight;

                    this.Popup.IsOpen = true;

                    // DropIndex is updated only when the popup opens; an empty panel keeps the
                    // previous value.
                    this.DropIndex = dragIndex;
                }
                else
                {
                    this.Popup.IsOpen = false;
                }
            }
            else
            {
                foreach (UIElement child in panel.Children)
                {
                    dragElement = child;

                    childOffset = child.TransformToVisual(rootVisual).Transform(tmpPos);
                    dragElementIndex++;
                    if (mousePosition.X > childOffset.X + child.DesiredSize.Width)
                    {
                        dragIndex = panel.Children.Count;
                        this.Popup.HorizontalOffset = (childOffset.X + child.DesiredSize.Width) * zoom;
                        continue;
                    }

                    if (mousePosition.X >= childOffset.X && mousePosition.X < childOffset.X + child.DesiredSize.Width / 2)
                    {
                        dragIndex = dragElementIndex;
                        this.Popup.HorizontalOffset = childOffset.X * zoom;
                        break;
                    }
                    else if (mousePosition.X >= childOffset.X &&
                             mousePosition.X >= childOffset.X + child.DesiredSize.Width / 2)
                    {
                        dragElementIndex++;
                        dragIndex = dragElementIndex;
                        this.Popup.HorizontalOffset = (childOffset.X + child.DesiredSize.Width) * zoom;
                        break;
                    }
                }

                // The index among realized children is mapped to the items collection as above.
                var virtualizingPanel = panel as VirtualizingPanel;

                if (virtualizingPanel != null)
                {
                    if (dragIndex < virtualizingPanel.Children.Count)
                    {
                        var generatorPosition = new System.Windows.Controls.Primitives.GeneratorPosition(dragIndex, 0);
                        dragIndex = virtualizingPanel.ItemContainerGenerator.IndexFromGeneratorPosition(generatorPosition);
                    }
                    else
                    {
                        var generatorPosition = new System.Windows.Controls.Primitives.GeneratorPosition(virtualizingPanel.Children.Count - 1, 1);
                        dragIndex = virtualizingPanel.ItemContainerGenerator.IndexFromGeneratorPosition(generatorPosition);
                    }
                }

                if (dragElement != null)
                {
                    var dragFrameworkElement = (FrameworkElement) dragElement;
                    var separatorHeight = itemsContainer.ActualHeight;

                    if (clip != null)
                    {
                        separatorHeight = clip.Bounds.Height;
                    }

                    // The line starts at the top of the last visited child and spans the clipped
                    // or actual height of the container.
                    this.Popup.VerticalOffset = childOffset.Y * zoom;
                    this.PopupContent.Height = separatorHeight;
                    this.PopupContent.Width = 1.5;

                    this.SeparatorMetrics.Width = dragFrameworkElement.ActualWidth;
                    this.SeparatorMetrics.Height = separatorHeight;

                    this.Popup.IsOpen = true;

                    this.DropIndex = dragIndex;
                }
                else
                {
                    this.Popup.IsOpen = false;
                }
            }

            // The popup child is scaled by the zoom factor so its size matches the zoomed offsets.
            this.Popup.Child.RenderTransform = new ScaleTransform()
                {
                    ScaleX = zoom,
                    ScaleY = zoom
                };
        }

        /// <summary>
        /// Gets the DependencyObject that is holding the items panel from the specified DependencyObject.
        /// </summary>
        public static Panel GetPanel(DependencyObject itemsContainer)
        {
            // A Panel is returned unchanged; for an ItemsControl the panel is looked up under its
            // ItemsPresenter; any other object gives null.
            var panel = itemsContainer as Panel;

            if (panel == null)
            {
                var itemsControl = itemsContainer as ItemsControl;

                if (itemsControl != null)
                {
                    var presenter = GetVisualChild<ItemsPresenter>(itemsControl);
                    panel = GetVisualChild<Panel>(presenter);
                }
            }

            return panel;
        }

        #endregion
    }
}
