using System.Windows;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A selectable control showing text, whose font and colours the ribbon formats.
    /// </summary>
    public interface IRFTextComponent : ISelectableComponent
    {
        FontFamily FontFamily { get; set; }

        double FontSize { get; set; }

        FontStretch FontStretch { get; set; }

        FontStyle FontStyle { get; set; }

        FontWeight FontWeight { get; set; }

        Brush Background { get; set; }

        Brush Foreground { get; set; }

        string Text { get; set; }

        TextAlignment TextAlignment { get; set; }

        TextWrapping TextWrapping { get; set; }

        TextDecorationCollection TextDecorations { get; set; }

        /// <summary>
        /// The border of the text's box.
        /// </summary>
        Brush Stroke { get; set; }

        double StrokeThickness { get; set; }
    }
}
