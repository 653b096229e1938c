/*
 * An RFTextBox preset for multi-line, wrapping, read-only text. Its constructor runs after the
 * base constructor, so the solid black half-pixel border replaces the base's transparent one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
	[Serialization.RFComponentSerializerProvider(typeof(RFSmartTextboxSerialzer))]
    public class RFSmartTextBox : RFTextBox
    {
        public RFSmartTextBox()
        {
            AcceptsReturn = true;
            BorderBrush = Brushes.Black;
            BorderThickness = new System.Windows.Thickness(0.5);
            IsReadOnly = true;
            Focusable = true;
            TextWrapping = TextWrapping.Wrap;
        }
    }
}
