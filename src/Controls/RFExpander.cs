/*
 * Wraps the WPF expander as an identifiable control. Its style is fetched through ResourcesFactory
 * at construction and set as a local value, which takes precedence over implicit styles.
 */
using System.Windows;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFControlStyle("Styles/RFExpander.xaml")]
    public class RFExpander : Expander, IRFControl
    {
        public RFExpander()
        {
            Style style = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, style);
        }

        public string RFControlId { get; set; }
    }
}
