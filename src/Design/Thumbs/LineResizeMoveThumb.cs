/*
 * Gives a line a small handle on one of its ends, chosen once by the LineResizeMoveThumbType
 * passed to the constructor. Dragging the handle moves only that point, then sets the line
 * element's Width and Height to the span between the points. The end-point handle also answers
 * Shift and Control+Shift arrow keys through a window-level PreviewKeyDown handler that Loaded
 * adds and Unloaded removes. When the DataContext is an RFLine, its point-change events re-arrange
 * the matching handle as a 7 by 7 square on its point.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
{
    [RFControlStyle("Design/Styles/LineCornerThumbStyle.xaml")]
    public class LineResizeMoveThumb : Thumb, IRFControl
    {
        #region Constructor

        /// <summary>
        /// The type is fixed here and decides for the thumb's whole life which point it moves and
        /// which line event arranges it.
        /// </summary>
        public LineResizeMoveThumb(LineResizeMoveThumbType thumbType)
        {
            Style currentStyle = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, currentStyle);

            ThumbType = thumbType;
            Visibility = Visibility.Visible;
            Cursor = System.Windows.Input.Cursors.Cross;

            DragDelta += OnLineResizeMoveThumbDragDelta;
            DataContextChanged += OnLineResizeMoveThumbDataContextChanged;

            Loaded += OnLineResizeThumbLoaded;
            Unloaded += OnLineResizeThumbUnloaded;
        }

        private Window _window;

        /// <summary>
        /// Kept so these exact lambdas can be removed from the line later.
        /// </summary>
        private System.EventHandler _startPointChanged;
        private System.EventHandler _endPointChanged;

        /// <summary>
        /// Takes the handlers off the previous line, so it no longer arranges this thumb, and adds
        /// them to the new one.
        /// </summary>
        void OnLineResizeMoveThumbDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldLine = e.OldValue as Controls.RFLine;
            if (oldLine != null)
            {
                oldLine.StartPointChanged -= _startPointChanged;
                oldLine.EndPointChanged -= _endPointChanged;
            }

            var lineElement = DataContext as Controls.RFLine;
            if (lineElement == null)
                return;

            // Each lambda captures this line and acts only for its own handle type, so a
            // start-point change leaves the end-point handle where it is.
            lineElement.StartPointChanged += _startPointChanged = (l, se) =>
                {
                    if (ThumbType == LineResizeMoveThumbType.StartPoint)
                    {
                        // Centers a 7-pixel square on the point: start (40,20) gives a rect at
                        // 37,17 with the point on its middle pixel.
                        Arrange(new Rect(lineElement.StartPoint.X - 3d, lineElement.StartPoint.Y - 3d, 7, 7));
                    }
                };
            lineElement.EndPointChanged += _endPointChanged = (l, ee) =>
            {
                if (ThumbType == LineResizeMoveThumbType.EndPoint)
                {
                    Arrange(new Rect(lineElement.EndPoint.X - 3d, lineElement.EndPoint.Y - 3d, 7, 7));
                }
            };
        }

        void OnLineResizeThumbLoaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            if (win == null) 
                return; 

            // Removing first keeps a repeated Loaded from adding a second copy; true also delivers
            // keys already marked handled.
            win.RemoveHandler(PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnWindowPreviewKeyDown)); 
            win.AddHandler(PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnWindowPreviewKeyDown), true); 
            _window = win;
        }

        /// <summary>
        /// Leaves the window's key preview, so a removed thumb is neither kept alive by the window
        /// nor resizes its line; Loaded subscribes again when the thumb comes back.
        /// </summary>
        void OnLineResizeThumbUnloaded(object sender, RoutedEventArgs e)
        {
            if (_window != null)
                _window.RemoveHandler(PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnWindowPreviewKeyDown));
            _window = null;
        }

        void OnWindowPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the end-point handle of a selected line resizes, so only it marks the key
            // handled; every other key goes on to the window.
            var lineElement = DataContext as IRFLineControl;
            if (ThumbType != LineResizeMoveThumbType.EndPoint || lineElement == null || !lineElement.IsSelected)
                return;

            if (e.Key == System.Windows.Input.Key.Right ||
                e.Key == System.Windows.Input.Key.Left ||
                e.Key == System.Windows.Input.Key.Up ||
                e.Key == System.Windows.Input.Key.Down)
            {
                var modKeys = System.Windows.Input.Keyboard.Modifiers;

                switch (modKeys)
                {
                    // Shift+arrow resizes by 5 px, with no grid snapping; Control+Shift+arrow uses
                    // the step from ToPx on 0.5. Plain and Control-only arrows fall to default and
                    // stay unhandled.
                    case System.Windows.Input.ModifierKeys.Shift:
                        ResizeControl(e.Key, 5);
                        e.Handled = true;
                        return;
                    case System.Windows.Input.ModifierKeys.Control | System.Windows.Input.ModifierKeys.Shift:
                        double changeInPx = 0.5.ToPx();            
                        ResizeControl(e.Key, changeInPx);
                        e.Handled = true;
                        return;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Turns an arrow into a one-axis offset for the drag handler, Up and Left negative; its
        /// own ThumbType check makes it do nothing on a start-point handle.
        /// </summary>
        private void ResizeControl(System.Windows.Input.Key key, double changeInPx)
        {
            if (ThumbType != LineResizeMoveThumbType.EndPoint)                
                return;
            
            if (key == System.Windows.Input.Key.Right)
                OnLineResizeMoveThumbDragDelta(this, new DragDeltaEventArgs(changeInPx,0));
            if (key == System.Windows.Input.Key.Left)
                OnLineResizeMoveThumbDragDelta(this, new DragDeltaEventArgs(-changeInPx,0));
            if (key == System.Windows.Input.Key.Up)
                OnLineResizeMoveThumbDragDelta(this, new DragDeltaEventArgs(0, -changeInPx));
            if (key == System.Windows.Input.Key.Down)
                OnLineResizeMoveThumbDragDelta(this, new DragDeltaEventArgs(0, changeInPx));
        }

        #region ResizeThumb

        private LineResizeMoveThumbType ThumbType { get; set; }

        /// <summary>
        /// Moves only the point this handle owns, each coordinate on its own: a new value of 0 or
        /// less keeps the old one, so end (10,50) dragged by (-12,5) becomes (10,55). Unselected
        /// lines and contexts that are not a FrameworkElement are ignored.
        /// </summary>
        private void OnLineResizeMoveThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            var lineElement = DataContext as IRFLineControl;
            var designerItem = DataContext as FrameworkElement;

            if (lineElement == null || designerItem == null || !lineElement.IsSelected)
            {
                return;
            }         

            switch (ThumbType)
            {
                case LineResizeMoveThumbType.StartPoint:
                    {
                        double newStartX = lineElement.StartPoint.X + e.HorizontalChange;
                        double newStartY = lineElement.StartPoint.Y + e.VerticalChange;
                        lineElement.StartPoint = new Point(newStartX > 0 ? newStartX : lineElement.StartPoint.X, newStartY > 0 ? newStartY : lineElement.StartPoint.Y);
                    }
                    break;
                case LineResizeMoveThumbType.EndPoint:
                    {
                        double newEndX = lineElement.EndPoint.X + e.HorizontalChange;
                        double newEndY = lineElement.EndPoint.Y + e.VerticalChange;
                        lineElement.EndPoint = new Point(newEndX > 0 ? newEndX : lineElement.EndPoint.X, newEndY > 0 ? newEndY : lineElement.EndPoint.Y);
                    }
                    break;
                default:
                    break;
            }
            // Width and height are the absolute differences of the points, whichever lies further
            // right or down: start (30,10) and end (10,40) give 20 by 30, and a vertical line gets
            // width 0.
            var newWidth = lineElement.EndPoint.X >= lineElement.StartPoint.X ?
                            lineElement.EndPoint.X - lineElement.StartPoint.X
                            : lineElement.StartPoint.X - lineElement.EndPoint.X;
            var newHeight = lineElement.EndPoint.Y >=lineElement.StartPoint.Y ?
                            lineElement.EndPoint.Y - lineElement.StartPoint.Y
                            : lineElement.StartPoint.Y - lineElement.EndPoint.Y;
            designerItem.Width = newWidth;
            designerItem.Height = newHeight;
            designerItem.InvalidateMeasure();
            designerItem.InvalidateVisual();
        }

        #endregion
        #endregion

        #region IRFControl implementation
        
        /// <summary>
        /// Identifier required by IRFControl; unused in this class.
        /// </summary>
        public string RFControlId { get; set; }        
        #endregion
    }  
}
