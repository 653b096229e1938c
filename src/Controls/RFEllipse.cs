/*
 * A designer shape that draws an ellipse inscribed in its Width by Height box, which starts at 100
 * by 50 with a one-pixel black outline and no fill. WPF reads DefiningGeometry for the outline,
 * and each read rebuilds the ellipse from the current size. Any solid fill that matches
 * transparent is replaced by null as soon as it is set, whether it arrives through Fill or through
 * the shape interface. In Design mode OnRender adds a 12-pixel print-option marker at the
 * top-right corner, and changing Mode or the print option invalidates the visual so the marker is
 * redrawn.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFComponentSerializerProvider(typeof(RFEllipseSerializer))]
    public class RFEllipse : Shape, IRFShapeControl, ISelectableComponent, IFormControl
    {
        #region Constructors
        /// <summary>
        /// Fill is set to null so the shape starts with an empty interior, and CanDelete starts
        /// true but can be turned off later. SnapsToDevicePixels keeps the thin stroke aligned to
        /// device pixels.
        /// </summary>
        public RFEllipse()
        {
            Width = 100;
            Height = 50;
            Fill = null;

            CanDelete = true;

            Stroke = Brushes.Black;
            StrokeThickness = 1;

            this.SnapsToDevicePixels = true;
        }
        #endregion

        #region Properties and Methods

        private EllipseGeometry Geometry { get; set; }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != RFEllipse.FillProperty)
            {
                return;
            }

            // Only a SolidColorBrush can match below; gradient or image brushes and null pass
            // through untouched. Setting Fill to null further down re-enters this method with a
            // null new value, which the cast turns into null, so the reset does not loop.
            SolidColorBrush solidBrush = e.NewValue as SolidColorBrush;
            if (solidBrush != null)
            {
                // A match is either the shared Brushes.Transparent instance or any solid brush
                // whose A, R, G and B all equal it. Transparent black has alpha 0 but different
                // color channels, so it does not match and stays as the fill.
                if (solidBrush == Brushes.Transparent || ColorUtil.AreSolidBrushesEqual(Brushes.Transparent, solidBrush))
                {
                    if (Fill.CanFreeze)
                    {
                        Fill.Freeze();
                    }
                    // With a null Fill, WPF hit testing finds only the stroke, not the interior.
                    Fill = null;
                }
            }
        }

        /// <summary>
        /// Each read builds a new ellipse from the current Width and Height, so resizing needs no
        /// separate step to keep the outline current.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                CreateGeometry();
                return Geometry;
            }
        }

        private void CreateGeometry()
        {
            // For the default 100 by 50 box, the ellipse is centred at (50,25) with radii 50 and
            // 25.
            Geometry = new EllipseGeometry(new Rect(0, 0, Width, Height));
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

        #region IDesignComponent members

        public string RFControlId { get; set; }

        public bool CanDesign
        {
            get { return true; }
        }

        public bool CanDelete { get; set; }

        #endregion

        #region ISelectableComponent members
        public bool CanSelect
        {
            get { return true; }
        }

        /// <summary>
        /// The selection flag is kept in the dependency property that
        /// ControlsUtility&lt;RFEllipse&gt; exposes, not in a field.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(ControlsUtility<RFEllipse>.IsSelectedProperty);
            }
            set
            {
                SetValue(ControlsUtility<RFEllipse>.IsSelectedProperty, value);
            }

        }
        #endregion

        #region IFormControl Members

        /// <summary>
        /// The default is Design, the only mode in which OnRender draws the marker. The coerce
        /// callback returns the value unchanged.
        /// </summary>
        public static DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
                                                                                     typeof(ViewMode),
                                                                                     typeof(RFEllipse),
                                                                                     new System.Windows.PropertyMetadata(ViewMode.Design,
                                                                                                                         OnModePropertyChanged,
                                                                                                                         OnCoerceMode));

        public ViewMode Mode
        {
            get { return (ViewMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Redrawing here adds the marker when the control enters Design mode and removes it when
        /// the control leaves.
        /// </summary>
        private static void OnModePropertyChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            (dObj as RFEllipse)?.InvalidateVisual();
        }

        private static object OnCoerceMode(DependencyObject dObj, object obj)
        {
            return obj;
        }

        /// <summary>
        /// The default is None, which draws no marker; only EveryPage and FirstPage draw one.
        /// </summary>
        public static DependencyProperty FormControlPrintOptionProperty = DependencyProperty.Register("FormControlPrintOption",
                                                                                                      typeof(FormControlPrintOption),
                                                                                                      typeof(RFEllipse),
                                                                                                      new System.Windows.PropertyMetadata(FormControlPrintOption.None,
                                                                                                          OnFormControlPrintOptionChanged,
                                                                                                          OnCoerceFormControlPrintOption));


        public FormControlPrintOption FormControlPrintOption
        {
            get { return (FormControlPrintOption)GetValue(FormControlPrintOptionProperty); }
            set { SetValue(FormControlPrintOptionProperty, value); }
        }

        public virtual void OnPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// A print-option change redraws the element so the marker appears or disappears.
        /// </summary>
        private static void OnFormControlPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            var control = dObj as RFEllipse;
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

        #region IRFShapeControl members
        /// <summary>
        /// These explicit members forward to Shape's own Fill, Stroke and StrokeThickness. A
        /// transparent fill set through the interface is therefore still cleared by
        /// OnPropertyChanged.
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

        /// <summary>
        /// The base Shape draws the ellipse first, so the marker is painted on top of it.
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
                        // The marker fills the top-right 12 by 12 square. With Width 100 it spans
                        // x from 88 to 100 and y from 0 to 12. A Width below 12 pushes part of the
                        // marker to the left of the element.
                        drawingContext.DrawImage(yEveryPage, new Rect(Width - 12, 0, 12, 12));
                        break;
                    case FormControlPrintOption.FirstPage:
                        var yFirstPage = FormControlUtil.GetImage(FormControlPrintOption.FirstPage);
                        drawingContext.DrawImage(yFirstPage, new Rect(Width - 12, 0, 12, 12));
                        break;
                }
            }

        }
    }
}
