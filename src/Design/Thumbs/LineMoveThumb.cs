/*
 * Lets the user move a whole line on the design surface, either by dragging this thumb or by
 * pressing arrow keys anywhere in its window. A window-level PreviewKeyDown handler, added by
 * Loaded and removed by Unloaded, catches the keys. MoveControl turns each arrow into a synthetic
 * DragDeltaEventArgs and passes it to the same drag handler, so mouse and keyboard share one path
 * that shifts both line points by the same offset. When the DataContext is an RFLine, its
 * point-change events call ArrangeThumb, which recomputes X1 to Y2 relative to the line's margins
 * and arranges the thumb over the line's box.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
{
    /// <summary>
    /// LineMoveThumb provides support for drag and drop operations.
    /// </summary>
    [RFControlStyle("Design/Styles/LineMoveThumbStyle.xaml")]
    public class LineMoveThumb : Thumb, IRFControl
    {
        #region Constructor

        /// <summary>
        /// The style is looked up and set as a local value before any handler is wired; Loaded and
        /// DataContextChanged finish the setup once the thumb is in a tree.
        /// </summary>
        public LineMoveThumb()
        {
            Style currentStyle = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, currentStyle);
            DragDelta += OnLineMoveThumbDragDelta;
            Cursor = System.Windows.Input.Cursors.SizeAll;
            DataContextChanged += OnLineMoveThumbDataContextChanged;
            Loaded += OnLineMoveThumbLoaded;
            Unloaded += OnLineMoveThumbUnloaded;
        }

        /// <summary>
        /// Window the key handler was added to, kept so Unloaded removes it from that same window
        /// even when Window.GetWindow can no longer reach one.
        /// </summary>
        private Window _window;

        void OnLineMoveThumbLoaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            if (win == null)
                return;

            // Removing first keeps a repeated Loaded from stacking a second copy; RemoveHandler
            // matches by target and method, so the fresh delegate finds the old one.
            win.RemoveHandler(PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnWindowPreviewKeyDown));
            // The true argument makes the handler run also for key presses a focused control has
            // already marked handled.
            win.AddHandler(PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnWindowPreviewKeyDown), true);
            _window = win;
        }

        /// <summary>
        /// Leaves the window's key preview, so a removed thumb is neither kept alive by the window
        /// nor moves its line; Loaded subscribes again when the thumb comes back.
        /// </summary>
        void OnLineMoveThumbUnloaded(object sender, RoutedEventArgs e)
        {
            if (_window != null)
                _window.RemoveHandler(PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnWindowPreviewKeyDown));
            _window = null;
        }

        void OnWindowPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Step size is 5 px by default, or the form's grid size when the DataContext is an
            // IFormControl with SnapToFormGrid on; a grid of 10 gives 10, or 20 with Control.
            double changeInPx = 5;

            var vm = DataContext as API.FormTemplates.Views.IFormControl;
            if (vm != null)
                changeInPx = vm.SnapToFormGrid ? vm.SnappingGridSizeInPx : 5;

            if (e.Key == System.Windows.Input.Key.Right ||
                e.Key == System.Windows.Input.Key.Left ||
                e.Key == System.Windows.Input.Key.Up ||
                e.Key == System.Windows.Input.Key.Down)
            {
                var modKeys = System.Windows.Input.Keyboard.Modifiers;

                // Modifiers must match exactly: none moves by the step, Control alone by double,
                // and any other mix, such as Shift or Control+Shift, does nothing here. The key
                // event is not marked handled.
                switch (modKeys)
                {
                    case System.Windows.Input.ModifierKeys.None: //No Change
                        {
                            MoveControl(e.Key, changeInPx);
                            return;
                        }
                    case System.Windows.Input.ModifierKeys.Control:
                        {
                            double largeChangeInPx = changeInPx * 2;
                            MoveControl(e.Key, largeChangeInPx);
                        }
                        break;
                }
            }
        }

        #endregion

        #region ThumbXY

        /// <summary>
        /// Line endpoints in the thumb's own coordinates, measured from the line's LeftMargin and
        /// TopMargin; ArrangeThumb writes them, and they start at 0.
        /// </summary>
        public static readonly DependencyProperty X1Property = DependencyProperty.Register("X1", typeof(double), typeof(LineMoveThumb), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty Y1Property = DependencyProperty.Register("Y1", typeof(double), typeof(LineMoveThumb), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty X2Property = DependencyProperty.Register("X2", typeof(double), typeof(LineMoveThumb), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty Y2Property = DependencyProperty.Register("Y2", typeof(double), typeof(LineMoveThumb), new UIPropertyMetadata(0.0));

        public double X1
        {
            get { return (double)GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }

        public double Y1
        {
            get { return (double)GetValue(Y1Property); }
            set { SetValue(Y1Property, value); }
        }

        public double X2
        {
            get { return (double)GetValue(X2Property); }
            set { SetValue(X2Property, value); }
        }

        public double Y2
        {
            get { return (double)GetValue(Y2Property); }
            set { SetValue(Y2Property, value); }
        }

        /// <summary>
        /// The exact delegate instances added to the current line, kept so these lambdas can later
        /// be removed from it; a new lambda would not match.
        /// </summary>
        private System.EventHandler _startPointChanged;
        private System.EventHandler _endPointChanged;

        /// <summary>
        /// Every DataContext change takes the handlers off the previous line and, when the new
        /// DataContext is an RFLine, adds them to it.
        /// </summary>
        private void OnLineMoveThumbDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.OldValue is needed because DataContext already holds the new value.
            var oldLine = e.OldValue as Controls.RFLine;
            if (oldLine != null)
            {
                oldLine.StartPointChanged -= _startPointChanged;
                oldLine.EndPointChanged -= _endPointChanged;
            }

            var lineElement = DataContext as Controls.RFLine;
            if (lineElement == null)
                return;

            // The assignment inside += stores the delegate in its field and subscribes it in one
            // step, replacing what the field held for the previous line.
            lineElement.StartPointChanged += _startPointChanged = (l, se) =>
                {
                    ArrangeThumb();
                };
            lineElement.EndPointChanged += _endPointChanged = (l, ee) =>
                {
                    ArrangeThumb();
                };
        }

        /// <summary>
        /// Subtracts the line's margins from its points and sets 0 for the point on the low side of
        /// each axis; ties go to the else branches. Example: start (20,30), end (80,10), margins 20
        /// and 10 give X1 0, X2 60, and since end Y is not greater, Y2 0, Y1 20.
        /// </summary>
        internal void ArrangeThumb()
        {
            var lineElement = DataContext as Controls.RFLine;
            if (lineElement == null)
                return;
            if (lineElement.EndPoint.X > lineElement.StartPoint.X)
            {
                X1 = 0;
                X2 = lineElement.EndPoint.X - lineElement.LeftMargin;
            }
            else
            {
                X2 = 0;
                X1 = lineElement.StartPoint.X - lineElement.LeftMargin;
            }

            if (lineElement.EndPoint.Y > lineElement.StartPoint.Y)
            {
                Y1 = 0;
                Y2 = lineElement.EndPoint.Y - lineElement.TopMargin;
            }
            else
            {
                Y2 = 0;
                Y1 = lineElement.StartPoint.Y - lineElement.TopMargin;
            }

            // Arrange thumb. 

            var width = lineElement.ActualWidth > 0 ? lineElement.ActualWidth : lineElement.ActualWidth + lineElement.StrokeThickness;
            var height = lineElement.ActualHeight > 0 ? lineElement.ActualHeight : lineElement.ActualHeight + lineElement.StrokeThickness;
            // A zero ActualWidth or ActualHeight is replaced by StrokeThickness, so the thumb
            // still gets an area; width 0 and stroke 2 give a rect 2 wide.
            Arrange(new Rect(lineElement.LeftMargin, lineElement.TopMargin, width, height));
        }

        /// <summary>
        /// Shifts both points by one offset, but only when the DataContext is both a
        /// FrameworkElement and a selected IRFLineControl; MoveControl also calls it with made-up
        /// offsets.
        /// </summary>
        private void OnLineMoveThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                var designerItem = DataContext as FrameworkElement;
                var lineElement = DataContext as IRFLineControl;

                if (designerItem != null && lineElement != null && lineElement.IsSelected)
                {
                    double newStartX = lineElement.StartPoint.X + e.HorizontalChange;
                    double newStartY = lineElement.StartPoint.Y + e.VerticalChange;
                    // An axis on which either point's new value would be 0 or less keeps both
                    // points' old values, so near the edge the line stops whole and keeps its shape.
                    bool moveX = System.Math.Min(lineElement.StartPoint.X, lineElement.EndPoint.X) + e.HorizontalChange > 0;
                    bool moveY = System.Math.Min(lineElement.StartPoint.Y, lineElement.EndPoint.Y) + e.VerticalChange > 0;
                    // Example: start X 10, end X 60 and a horizontal change of -15 give 10 - 15 =
                    // -5, so neither point moves on X.
                    lineElement.StartPoint = new Point(moveX ? newStartX : lineElement.StartPoint.X, moveY ? newStartY : lineElement.StartPoint.Y);

                    double newEndX = lineElement.EndPoint.X + e.HorizontalChange;
                    double newEndY = lineElement.EndPoint.Y + e.VerticalChange;
                    lineElement.EndPoint = new Point(moveX ? newEndX : lineElement.EndPoint.X, moveY ? newEndY : lineElement.EndPoint.Y);
                    designerItem.InvalidateMeasure();
                    designerItem.InvalidateVisual();
                }
            }
            catch (API.Core.Exceptions.RFException exc)
            {
                RFLogger.LogError(exc);
            }

            // Set even when nothing moved; for a real drag it ends the routed DragDelta here.
            e.Handled = true;
        }

        /// <summary>
        /// Maps an arrow to a one-axis offset; Up and Left are negative because WPF coordinates
        /// grow rightward and downward. Other keys do nothing.
        /// </summary>
        private void MoveControl(System.Windows.Input.Key key, double changeInPx)
        {
            switch (key)
            {
                case System.Windows.Input.Key.Right:
                    {
                        DragDeltaEventArgs de = new DragDeltaEventArgs(changeInPx, 0);
                        OnLineMoveThumbDragDelta(this, de);
                    }
                    break;
                case System.Windows.Input.Key.Left:
                    {
                        DragDeltaEventArgs de = new DragDeltaEventArgs(-changeInPx, 0);
                        OnLineMoveThumbDragDelta(this, de);
                    }
                    break;
                case System.Windows.Input.Key.Up:
                    {
                        DragDeltaEventArgs de = new DragDeltaEventArgs(0, -changeInPx);
                        OnLineMoveThumbDragDelta(this, de);
                    }
                    break;
                case System.Windows.Input.Key.Down:
                    {
                        DragDeltaEventArgs de = new DragDeltaEventArgs(0, changeInPx);
                        OnLineMoveThumbDragDelta(this, de);
                    }
                    break;
            }
        }

        #endregion

        #region IRFControl implementation

        /// <summary>
        /// Identifier required by IRFControl; nothing in this class reads it.
        /// </summary>
        public string RFControlId { get; set; }        
        #endregion
    }
}
