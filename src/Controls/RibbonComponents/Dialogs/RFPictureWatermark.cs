/*
 * A watermark holding a bitmap image, marked with the Picture type; its opacity keeps the base
 * default of 0.45 unless the caller sets it.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using System.Windows.Media.Imaging;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    public class RFPictureWatermark : RFWatermark
    {
        public RFPictureWatermark()
        {
            WatermarkType = RFPageWatermarkType.Picture;
        }

        public override RFPageWatermarkType WatermarkType { get; set; }
        public BitmapImage Image { get; set; }
    }

}
