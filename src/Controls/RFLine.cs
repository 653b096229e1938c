/*
 * A designer line drawn from StartPoint to EndPoint in the element's own coordinates. Both points
 * are dependency properties, and their change callbacks raise StartPointChanged or EndPointChanged
 * for listeners. The geometry is rebuilt from the two points on every DefiningGeometry read.
 * MeasureOverride requests the horizontal and vertical distance between the points, and LeftMargin
 * and TopMargin give the smaller X and Y. In Design mode a 12-pixel print-option marker is drawn
 * at EndPoint, and changes to Mode or the print option invalidate the visual.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFComponentSerializerProvider(typeof(RFLineSerializer))]
    public class RFLine : Shape, IRFLineControl, IFormControl
    {
        #region Dependency Properties
        /// <summary>
        /// Both points default to (0,0). Their callbacks only raise the matching CLR event; the
        /// metadata sets no flags that request layout or rendering.
        /// </summary>
        public static readonly DependencyProperty EndPointProperty =
                DependencyProperty.Register("EndPoint", typeof(Point), typeof(RFLine),
                                            new UIPropertyMetadata(new Point(), OnEndPointPropertyChanged));
        public static readonly DependencyProperty StartPointProperty =
               DependencyProperty.Register("StartPoint", typeof(Point), typeof(RFLine),
                                           new UIPropertyMetadata(new Point(), OnStartPointPropertyChanged));

        /// <summary>
        /// The default is Design, the only mode in which the marker is drawn.
        /// </summary>
        public static DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
                                                                                     typeof(ViewMode),typeof(RFLine),
                                                                                     new System.Windows.PropertyMetadata(ViewMode.Design,
                                                                                                                         OnModePropertyChanged,
                                                                                                                         OnCoerceMode));

        /// <summary>
        /// The default is None, which draws no marker; EveryPage and FirstPage each draw one.
        /// </summary>
        public static DependencyProperty FormControlPrintOptionProperty = DependencyProperty.Register("FormControlPrintOption",
                                                                                                      typeof(FormControlPrintOption), typeof(RFLine),
                                                                                                      new System.Windows.PropertyMetadata(FormControlPrintOption.None,
                                                                                                          OnFormControlPrintOptionChanged,
                                                                                                          OnCoerceFormControlPrintOption));
        #endregion

        #region Constructors
        /// <summary>
        /// Unlike the ellipse and rectangle, the constructor sets no Width or Height; the size
        /// comes from MeasureOverride. A line has no interior, so only the stroke makes it visible,
        /// and the stroke starts black at thickness 1.
        /// </summary>
        public RFLine()
        {
            CanDelete = true;
            Stroke = Brushes.Black;
            StrokeThickness = 1;
            this.SnapsToDevicePixels = true;
        }
        #endregion

        #region Properties and Methods
        /// <summary>
        /// Each read builds a fresh LineGeometry, so the drawn line always follows the current
        /// points.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                CreateGeometry();
                return Geomatry;
            }
        }
        /// <summary>
        /// Both events are raised from the dependency property callbacks, with the line as sender
        /// and EventArgs.Empty as the arguments. Setting a point to its current value raises
        /// nothing, because WPF does not call the callback when the value is unchanged.
        /// </summary>
        public event EventHandler StartPointChanged;
        public event EventHandler EndPointChanged;
        public Point EndPoint
        {
            get { return (Point)GetValue(EndPointProperty); }
            set { SetValue(EndPointProperty, value); }
        }

        private static void OnEndPointPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var line = (dependencyObject as RFLine);
            if (line != null && line.EndPointChanged != null)
            {
                line.EndPointChanged(line, EventArgs.Empty);
            }
        }
        public Point StartPoint
        {
            get { return (Point)GetValue(StartPointProperty); }
            set { SetValue(StartPointProperty, value); }
        }

        private static void OnStartPointPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var line = (dependencyObject as RFLine);
            if (line != null && line.StartPointChanged != null)
            {
                line.StartPointChanged(line, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Line path geometry
        /// </summary>
        private LineGeometry Geomatry { get; set; }

        /// <summary>
        /// Creates the geometry for the shapes visual repersintation
        /// </summary>
        private void CreateGeometry()
        {
            // The points are used as given and are not shifted by LeftMargin or TopMargin, so a
            // negative coordinate draws outside the element's box.
            Geomatry = new LineGeometry(StartPoint, EndPoint);
        }

        /// <summary>
        /// Gets the left margin
        /// Left margin is the X value which is smaller between StartPoint and EndPoint
        /// </summary>
        public double LeftMargin 
        {
            get 
            {
                // For StartPoint (10,40) and EndPoint (60,20), LeftMargin is 10 and TopMargin is
                // 20, which is the top-left corner of the box enclosing the line.
                return EndPoint.X < StartPoint.X ? EndPoint.X : StartPoint.X;
            } 
        }

        /// <summary>
        /// Gets the top margin
        /// Top margin is the Y value which is smaller between StartPoint and EndPoint
        /// </summary>
        public double TopMargin
        {
            get
            {
                return EndPoint.Y < StartPoint.Y ? EndPoint.Y : StartPoint.Y;
            }
        }

        /// <summary>
        /// The base draws the line first, so the marker is painted over it.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (Mode == ViewMode.Design)
            {
                switch (FormControlPrintOption)
                {
                    case FormControlPrintOption.EveryPage:
                        var yEveryPage = FormControlUtil.GetImage(FormControlPrintOption.EveryPage);
                        // The marker's top-left corner sits at EndPoint, so the marker hangs below
                        // and to the right of the line's end. With EndPoint (60,20) it covers x
                        // from 60 to 72 and y from 20 to 32.
                        drawingContext.DrawImage(yEveryPage, new Rect(EndPoint.X, EndPoint.Y, 12, 12));
                        break;
                    case FormControlPrintOption.FirstPage:
                        var yFirstPage = FormControlUtil.GetImage(FormControlPrintOption.FirstPage);
                        drawingContext.DrawImage(yFirstPage, new Rect(EndPoint.X, EndPoint.Y, 12, 12));
                        break;
                }
            }
          
        }
        /// <summary>
        /// The desired size is the absolute distance between the points on each axis, whatever the
        /// constraint. StartPoint (10,40) and EndPoint (60,20) give 50 by 20. Stroke thickness is
        /// not added, and two equal points give a zero size.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            double width = EndPoint.X >= StartPoint.X ? EndPoint.X - StartPoint.X : StartPoint.X - EndPoint.X;
            double height = EndPoint.Y >= StartPoint.Y ? EndPoint.Y - StartPoint.Y : StartPoint.Y - EndPoint.Y;
            return new Size(width, height);
        }
        #endregion

        #region IDesignComponent

        /// <summary>
        /// CanDesign and CanSelect are always true; CanDelete starts true from the constructor.
        /// </summary>
        public bool CanDesign
        {
            get { return true; }
        }

        public bool CanDelete { get; set; }

        #endregion

        #region ISelectableComponent
        public bool CanSelect
        {
            get { return true; }
        }

        /// <summary>
        /// Selection is stored in the dependency property from ControlsUtility&lt;RFLine&gt;, not
        /// in a field.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(ControlsUtility<RFLine>.IsSelectedProperty);
            }
            set
            {
                SetValue(ControlsUtility<RFLine>.IsSelectedProperty, value);
            }

        }
        #endregion

        #region IRFControl members
        public string RFControlId { get; set; }
        #endregion

        #region IRFShapeControl members
        /// <summary>
        /// These explicit members forward to Shape's Fill, Stroke and StrokeThickness. RFLine has
        /// no OnPropertyChanged override, so a transparent fill set here is kept as it is.
        /// </summary>
        Brush IRFShapeControl.Fill
        {
            get
            {
                return Fill;
            }
            set
            {
                Fill = value;
            }
        }

        Brush IRFShapeControl.Stroke
        {
            get
            {
                return Stroke;
            }
            set
            {
                Stroke = value;
            }
        }

        double IRFShapeControl.StrokeThickness
        {
            get
            {
                return StrokeThickness;
            }
            set
            {
                StrokeThickness = value;
            }
        }
        #endregion


        #region IFormControl Members

        public ViewMode Mode
        {
            get { return (ViewMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Invalidating on a mode change adds or removes the marker at once.
        /// </summary>
        private static void OnModePropertyChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            var control = dObj as RFLine;
            if (control != null)
            {
                control.InvalidateVisual();
            }
        }

        private static object OnCoerceMode(DependencyObject dObj, object obj)
        {
            return obj;
        }


        public FormControlPrintOption FormControlPrintOption
        {
            get { return (FormControlPrintOption)GetValue(FormControlPrintOptionProperty); }
            set { SetValue(FormControlPrintOptionProperty, value); }
        }

        public virtual void OnPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// A print-option change redraws the line so the marker at EndPoint matches the new option.
        /// </summary>
        private static void OnFormControlPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            var control = dObj as RFLine;
            if (control != null)
            {
                control.InvalidateVisual();
            }
        }

        private static object OnCoerceFormControlPrintOption(DependencyObject dObj, object obj)
        {
            return obj;
        }
        #endregion

        public bool SnapToFormGrid
        {
            get;
            set;
        }

        public double SnappingGridSizeInPx
        {
            get;
            set;
        }
    }
}
