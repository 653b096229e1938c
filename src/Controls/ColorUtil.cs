/*
 * Extension helpers that compare two colors channel by channel (A, R, G and B) and two solid
 * brushes by their colors; a null brush on either side counts as unequal, so two null brushes also
 * compare false.
 */
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public static class ColorUtil
    {
        public static bool AreColorsEqual(this Color color1, Color color2)
        {
            return (
                (color1.A == color2.A) &&
                (color1.R == color2.R) &&
                (color1.G == color2.G) &&
                (color1.B == color2.B)
            );
        }

        public static bool AreSolidBrushesEqual(this SolidColorBrush brush1, SolidColorBrush brush2)
        {
            if (brush1 == null || brush2 == null)
            {
                return false;
            }

            return brush1.Color.AreColorsEqual(brush2.Color);
        }
    }
}
