using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A shape on the design surface, with fill and border that the ribbon formats.
    /// </summary>
    public interface IRFShapeControl : IDesignComponent
    {
        Brush Fill { get; set; }

        Brush Stroke { get; set; }

        double StrokeThickness { get; set; }
    }
}
