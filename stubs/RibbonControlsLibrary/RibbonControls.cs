// Stand-in for RibbonControlsLibrary: its ribbon controls under their old namespace,
// Microsoft.Windows.Controls.Ribbon. Each is a subclass of the control of the same name in
// .NET's System.Windows.Controls.Ribbon, which does all the work and gives the default style.
namespace Microsoft.Windows.Controls.Ribbon
{
    public class RibbonWindow : System.Windows.Controls.Ribbon.RibbonWindow
    {
    }

    public class RibbonButton : System.Windows.Controls.Ribbon.RibbonButton
    {
    }

    public class RibbonToggleButton : System.Windows.Controls.Ribbon.RibbonToggleButton
    {
    }

    public class RibbonRadioButton : System.Windows.Controls.Ribbon.RibbonRadioButton
    {
    }

    public class RibbonMenuButton : System.Windows.Controls.Ribbon.RibbonMenuButton
    {
    }

    public class RibbonMenuItem : System.Windows.Controls.Ribbon.RibbonMenuItem
    {
    }

    public class RibbonComboBox : System.Windows.Controls.Ribbon.RibbonComboBox
    {
    }

    public class RibbonGallery : System.Windows.Controls.Ribbon.RibbonGallery
    {
    }

    public class RibbonGalleryCategory : System.Windows.Controls.Ribbon.RibbonGalleryCategory
    {
    }

    public class RibbonGalleryItem : System.Windows.Controls.Ribbon.RibbonGalleryItem
    {
    }

    public class RibbonToolTip : System.Windows.Controls.Ribbon.RibbonToolTip
    {
    }
}
