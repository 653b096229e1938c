namespace Microsoft.Windows.Controls.Ribbon
{
    public class RibbonGalleryItem : System.Windows.Controls.Ribbon.RibbonGalleryItem { }
    public class RibbonMenuButton : System.Windows.Controls.Ribbon.RibbonMenuButton { }
    public class RibbonGallery : System.Windows.Controls.Ribbon.RibbonGallery { }
    public class RibbonGalleryCategory : System.Windows.Controls.Ribbon.RibbonGalleryCategory { }
    public class RibbonComboBox : System.Windows.Controls.Ribbon.RibbonComboBox { }
    public class RibbonWindow : System.Windows.Controls.Ribbon.RibbonWindow { }
    public class RibbonButton : System.Windows.Controls.Ribbon.RibbonButton { }
    public class RibbonToggleButton : System.Windows.Controls.Ribbon.RibbonToggleButton { }
    public class RibbonRadioButton : System.Windows.Controls.Ribbon.RibbonRadioButton { }
    public class RibbonMenuItem : System.Windows.Controls.Ribbon.RibbonMenuItem { }
    public class RibbonToolTip : System.Windows.Controls.Ribbon.RibbonToolTip { }
}
namespace Microsoft.Windows.Controls
{
    internal static class Placeholder { }
}
