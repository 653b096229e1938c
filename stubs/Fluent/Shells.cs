namespace Fluent
{
    public class RibbonWindow : System.Windows.Window { }
    public class ComboBox : System.Windows.Controls.ComboBox { public object Header { get; set; } }
    public class DropDownButton : System.Windows.Controls.ItemsControl { }
    public class Gallery : System.Windows.Controls.ListBox { }
    public class GalleryGroupFilter { public string Groups { get; set; } public string Title { get; set; } }
    public class GalleryItem : System.Windows.Controls.ListBoxItem { }
    public class InRibbonGallery : Gallery { }
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton { }
    public class Button : System.Windows.Controls.Button { }
    public class MenuItem : System.Windows.Controls.MenuItem { }
    public class RadioButton : System.Windows.Controls.RadioButton { }
    public class ColorGallery : System.Windows.Controls.Control { }
    public class ScreenTip : System.Windows.Controls.ToolTip { }
    public class Spinner : System.Windows.Controls.Control { }
}
