// Stand-in for the Fluent ribbon library: ComboBox is a WPF combo box with a header shown left
// of it, whose drop-down is a Gallery listing the combo box's items. Picking an item in the
// gallery selects it in the combo box and closes the drop-down. The template (in
// Themes/Generic.xaml) has the parts PART_ContentBorder, PART_EditableTextBox, PART_Popup and
// PART_DropDownBorder, which hosts the gallery.
namespace Fluent
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>
    /// Combo box with a header and a gallery drop-down.
    /// </summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// Header shown left of the box; none when null.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header",
            typeof(object),
            typeof(ComboBox),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The drop-down gallery. It exists from construction on, before any template is applied,
        /// and is read by name through reflection by subclasses that size it.
        /// </summary>
        private readonly Gallery gallery = new Gallery();

        static ComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBox), new FrameworkPropertyMetadata(typeof(ComboBox)));
        }

        public ComboBox()
        {
            this.gallery.ItemsSource = this.Items;
            this.gallery.IsSynchronizedWithCurrentItem = false;
            this.gallery.SetBinding(ItemsControl.DisplayMemberPathProperty, new Binding("DisplayMemberPath") { Source = this });
            this.gallery.SetBinding(ItemsControl.ItemTemplateProperty, new Binding("ItemTemplate") { Source = this });
            this.gallery.SetBinding(FrameworkElement.MaxHeightProperty, new Binding("MaxDropDownHeight") { Source = this });
            this.gallery.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedItem") { Source = this, Mode = BindingMode.TwoWay });
            this.gallery.SelectionChanged += this.OnGallerySelectionChanged;
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Puts the gallery into the drop-down of the template, taking it out of an earlier one.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var oldHost = this.gallery.Parent as Border;
            if (oldHost != null)
            {
                oldHost.Child = null;
            }

            var host = GetTemplateChild("PART_DropDownBorder") as Border;
            if (host != null)
            {
                host.Child = this.gallery;
            }
        }

        /// <summary>
        /// The gallery's SelectionChanged is stopped here, so that it does not bubble up to the
        /// combo box's own SelectionChanged handlers; the combo box raises its own.
        /// </summary>
        private void OnGallerySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (this.IsDropDownOpen && e.AddedItems.Count > 0)
            {
                this.IsDropDownOpen = false;
            }
        }
    }
}
