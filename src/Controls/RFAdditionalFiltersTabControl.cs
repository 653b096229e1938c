/*
 * Custom control whose constructor takes the style ResourcesFactory returns for this instance and
 * applies it as the control's own Style. The class attribute names the XAML style file, and
 * RFControlId is a freely settable identifier.
 */
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFControlStyle("Styles/RFAdditionalFiltersTabControl.xaml")]
    public class RFAdditionalFiltersTabControl : CustomControlBase, IRFControl
    {
        private const string UIName_SFLButtonsBar = "PART_ButtonsBar";

        public RFAdditionalFiltersTabControl()
        {
            Style style = ResourcesFactory.GetStyle(this);
            
            this.SetValue(FrameworkElement.StyleProperty, style);
        }

        public string RFControlId { get; set; }
    }
}
