// Stand-in for the Fluent ribbon library: DropDownButton is a button that opens a popup showing
// its items (menu items, galleries or any element). The popup closes when a menu item is
// clicked or an item is picked in a gallery, or on a click outside it. Its template is in
// Themes/Generic.xaml, which also holds the "RibbonDropDownButtonStyle" style; that key is a
// plain string, so it is found only where an application merges that dictionary.
namespace Fluent
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Button with a drop-down list of items.
    /// </summary>
    public class DropDownButton : HeaderedItemsControl
    {
        /// <summary>
        /// Command of the drop-down, for its items to bind to. The button itself only opens the
        /// drop-down and does not run it.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(DropDownButton),
            new FrameworkPropertyMetadata(null));

        private Popup _popup;

        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
            EventManager.RegisterClassHandler(typeof(DropDownButton), MenuItem.ClickEvent, new RoutedEventHandler(OnMenuItemClick));
            EventManager.RegisterClassHandler(typeof(DropDownButton), Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnItemSelectionChanged));
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._popup = GetTemplateChild("PART_Popup") as Popup;
        }

        private static void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            ((DropDownButton)sender).CloseDropDown();
        }

        /// <summary>
        /// Only a pick in a gallery closes the drop-down; a cleared selection and selectors inside
        /// a gallery, such as its filter list, leave it open.
        /// </summary>
        private static void OnItemSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource is Gallery && e.AddedItems.Count > 0)
            {
                ((DropDownButton)sender).CloseDropDown();
            }
        }

        private void CloseDropDown()
        {
            if (this._popup != null)
            {
                this._popup.IsOpen = false;
            }
        }
    }
}
