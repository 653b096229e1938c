/*
 * Base for page watermarks: holds an opacity and a type that subclasses override, with defaults of
 * 0.45 and Picture set here.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    public abstract class RFWatermark
    {
        public RFWatermark()
        {
            Opacity = 0.45;
            WatermarkType = RFPageWatermarkType.Picture;
        }

        public double Opacity { get; set; }

        public virtual RFPageWatermarkType WatermarkType { get; set; }
    }
}
