using System.Windows;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A line on the design surface, moved and resized by its end points.
    /// </summary>
    public interface IRFLineControl : IRFShapeControl, ISelectableComponent
    {
        Point StartPoint { get; set; }

        Point EndPoint { get; set; }

        double LeftMargin { get; }

        double TopMargin { get; }
    }
}
