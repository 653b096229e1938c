/*
 * Adorns a line control with three thumbs: one on each endpoint and one for moving the whole line.
 * All three use the line control as their DataContext and live in the base class's visual
 * collection. Layout centres a 7 by 7 handle on each endpoint and lets the move thumb place
 * itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    public class RFLineAdorner : ComponentAdornerBase
    {
        private readonly LineResizeMoveThumb _startPointThumb;
        private readonly LineResizeMoveThumb _endPointThumb;
        private readonly LineMoveThumb _lineMoveThumb;

        public RFLineAdorner(IRFLineControl lineElement) : base(lineElement)
        {
            LineControl = lineElement;
            _startPointThumb = new LineResizeMoveThumb(LineResizeMoveThumbType.StartPoint);
            _endPointThumb = new LineResizeMoveThumb(LineResizeMoveThumbType.EndPoint);
            _lineMoveThumb = new LineMoveThumb();

            _startPointThumb.DataContext = LineControl;
            _endPointThumb.DataContext = LineControl;
            _lineMoveThumb.DataContext = LineControl;
            Visuals.Add(_startPointThumb);
            Visuals.Add(_endPointThumb);
            Visuals.Add(_lineMoveThumb);
        }

        private IRFLineControl LineControl { get; set; }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Example: a start point at 50,20 gives a rect from 47,17 to 54,24, so the point falls
            // in the middle pixel of the handle.
            _startPointThumb.Arrange(new Rect(LineControl.StartPoint.X - 3, LineControl.StartPoint.Y - 3, 7, 7));
            _endPointThumb.Arrange(new Rect(LineControl.EndPoint.X - 3, LineControl.EndPoint.Y - 3, 7, 7));
            // ArrangeThumb takes no bounds, so the move thumb's placement does not depend on
            // finalSize.
            _lineMoveThumb.ArrangeThumb();
            return finalSize;
        }


    }
}
