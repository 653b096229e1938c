/*
 * A tab control whose constructor asks ResourcesFactory for a style for this instance and assigns
 * it as the local Style value, which takes precedence over implicit styles. RFControlId is a plain
 * settable identifier.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFControlStyle("Styles/RFTabControl.xaml")]
    public class RFTabControl : TabControl, IRFControl
    {
        public RFTabControl()
        {
                System.Windows.Style rFTabControlStyle = ResourcesFactory.GetStyle(this);
                         this.SetValue(System.Windows.FrameworkElement.StyleProperty, rFTabControlStyle);
        }
        public string RFControlId
        {                                  
            get;          
            set;
        }
    }
}
