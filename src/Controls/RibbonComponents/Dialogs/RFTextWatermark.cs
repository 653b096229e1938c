/*
 * Text watermark whose constructor gives every display setting a default, so callers that set only
 * some fields still have values for the rest.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using System.Windows;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    public class RFTextWatermark : RFWatermark
    {
        public RFTextWatermark()
        {
            WatermarkType = RFPageWatermarkType.Text;
            Text = string.Empty;
            FontFamily = new FontFamily("Arial");
            FontSize = 80;
            // The base constructor runs first, so this 0.9 replaces the base default opacity of
            // 0.45 for text watermarks.
            Opacity = 0.9;
            IsDiagonal = true;
            TextColor = Brushes.LightGray;
            FontWeight = FontWeights.Bold;
        }

        public override RFPageWatermarkType WatermarkType { get; set; }
        public string Text { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public bool IsDiagonal { get; set; }
        public FontWeight FontWeight { get; set; }

        public Brush TextColor { get; set; }
    }
}
