/*
 * Draws an OLAP hierarchy item by putting the control into the visual state named after the item's
 * ItemType. The same mapping runs both when the HierarchicalItem property changes and when the
 * template is applied. Because of this, an item set before the template exists still gets its
 * state once the template's states are available.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Olap;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents a custom Control which reacts to ItemType value of an HierarchicalItem object.
    /// </summary>
    [TemplateVisualState(Name= "ParentChildHierarchy", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Level1", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Group", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Measure", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Dimension", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "UserDefinedHierarchy", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "SystemEnabledHierarchy", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Cube", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Level2", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Level3", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Level4", GroupName = "ItemTypeStates")]
    [TemplateVisualState(Name = "Level5", GroupName = "ItemTypeStates")]
    public class XamHierarchicalItem: Control
    {
        /// <summary>
        /// Has no default value. Every change calls SwitchState through HierarchicalItemChanged.
        /// </summary>
        public static readonly DependencyProperty HierarchicalItemProperty = 
            DependencyProperty.Register("HierarchicalItem", typeof(HierarchicalItem), typeof(XamHierarchicalItem), 
            new PropertyMetadata(HierarchicalItemChanged));
        
        #region Constructors
        /// <summary>
        /// Creates and initializes a new instance of the <see cref="XamHierarchicalItem"/> class.
        /// </summary>
        public XamHierarchicalItem()
            : base()
        {
            // Makes the control pick up its default theme style, which supplies the template with
            // the ItemTypeStates group.
            this.DefaultStyleKey = typeof(XamHierarchicalItem);
        } 
        #endregion

        #region Properties
        public HierarchicalItem HierarchicalItem
        {
            get { return (HierarchicalItem)this.GetValue(HierarchicalItemProperty); }
            set { this.SetValue(HierarchicalItemProperty, value); }
        } 
        #endregion

        #region Methods

        /// <summary>
        /// The cast guards against the callback firing for some other DependencyObject, in which
        /// case nothing happens.
        /// </summary>
        private static void HierarchicalItemChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var item = obj as XamHierarchicalItem;
            if (item != null)
                item.SwitchState();
        }

        /// <summary>
        /// Applies the state again now that the template's states exist. A GoToState call made
        /// before the template is applied finds no states to switch to.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.SwitchState();
        }

        /// <summary>
        /// A null item leaves the current state as it is. Each listed ItemTypes value goes to the
        /// state with the same name, with transitions animated. Any other value leaves the state
        /// unchanged.
        /// </summary>
        private void SwitchState()
        {
            if (this.HierarchicalItem == null)
                return;

            switch (this.HierarchicalItem.ItemType)
            {
                case ItemTypes.Cube:
                    VisualStateManager.GoToState(this, "Cube", true);
                    break;
                case ItemTypes.Measure:
                    VisualStateManager.GoToState(this, "Measure", true);
                    break;
                case ItemTypes.Dimension:
                    VisualStateManager.GoToState(this, "Dimension", true);
                    break;
                case ItemTypes.Group:
                    VisualStateManager.GoToState(this, "Group", true);
                    break;
                case ItemTypes.UserDefinedHierarchy:
                    VisualStateManager.GoToState(this, "UserDefinedHierarchy", true);
                    break;
                case ItemTypes.SystemEnabledHierarchy:
                    VisualStateManager.GoToState(this, "SystemEnabledHierarchy", true);
                    break;
                case ItemTypes.ParentChildHierarchy:
                    VisualStateManager.GoToState(this, "ParentChildHierarchy", true);
                    break;
                case ItemTypes.Level1:
                    VisualStateManager.GoToState(this, "Level1", true);
                    break;
                case ItemTypes.Level2:
                    VisualStateManager.GoToState(this, "Level2", true);
                    break;
                case ItemTypes.Level3:
                    VisualStateManager.GoToState(this, "Level3", true);
                    break;
                case ItemTypes.Level4:
                    VisualStateManager.GoToState(this, "Level4", true);
                    break;
                case ItemTypes.Level5:
                    VisualStateManager.GoToState(this, "Level5", true);
                    break;
            }
        }
        #endregion
    }
}
