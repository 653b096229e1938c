/*
 * Default host for a custom filter control: after initialization it sets its width to 560, and its
 * ValidateView accepts every view, so validation rests on the control's own check alone.
 */
using System.Windows.Controls;

using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    public class CustomControlHost : CustomControlHostBase
    {

        public override void EndInit()
        {
            base.EndInit();
            this.Width = 560;
        }

        public override bool ValidateView(int viewIndex)
        {
            return true;
        }
    }
}
