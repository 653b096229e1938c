/*
 * A designer rectangle that fills its Width by Height box; it starts at 100 by 50 with a black
 * one-pixel outline, no fill and square corners. CornerRadius rounds each corner on both axes
 * whenever the geometry is rebuilt, which happens on every DefiningGeometry read. A solid fill
 * that matches transparent is replaced by null as soon as it is assigned. In Design mode OnRender
 * draws a 12-pixel print-option marker in the top-right corner, and changes to Mode or the print
 * option invalidate the visual.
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
    [RFComponentSerializerProvider(typeof(RFRectangleSerializer))]
    public class RFRectangle : Shape, IRFShapeControl, ISelectableComponent, IFormControl
    {
        #region Constructors
        /// <summary>
        /// These are defaults only. A derived constructor runs after this one and can replace them,
        /// as the rounded variant does with Fill and CornerRadius.
        /// </summary>
        public RFRectangle()
        {
            Width = 100;
            Height = 50;
            CornerRadius = 0;
            Fill = null;

            CanDelete = true;

            Stroke = Brushes.Black;
            StrokeThickness = 1;

            this.SnapsToDevicePixels = true;
        }
        #endregion

        #region Properties and Methods
        /// <summary>
        /// This value is read only when CreateGeometry runs, where it serves as both RadiusX and
        /// RadiusY. As a plain CLR property it cannot be bound or styled, and setting it does not
        /// by itself invalidate rendering.
        /// </summary>
        public double CornerRadius { get; set; }
        #endregion

        /// <summary>
        /// Changes to any property other than Fill return straight after the base call.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != RFRectangle.FillProperty)
            {
                return;
            }

            // A null fill or a non-solid brush is left unchanged. Setting Fill to null below
            // re-enters this method with a null new value, which stops here, so the reset does not
            // loop.
            SolidColorBrush solidBrush = e.NewValue as SolidColorBrush;
            if (solidBrush != null)
            {
                // A brush matches if it is the shared Brushes.Transparent object or a solid brush
                // with equal A, R, G and B. A brush with alpha 0 but different color channels is
                // kept as the fill.
                if (solidBrush == Brushes.Transparent || ColorUtil.AreSolidBrushesEqual(Brushes.Transparent, solidBrush))
                {
                    if (Fill.CanFreeze)
                    {
                        Fill.Freeze();
                    }
                    // With a null fill the interior drops out of WPF hit testing, so only the
                    // outline responds to the mouse.
                    Fill = null;
                }
            }
        }
        #region IDesignComponent
        public bool CanDesign
        {
            get { return true; }
        }

        public bool CanSelect
        {
            get { return true; }
        }

        public bool CanDelete { get; set; }

        /// <summary>
        /// The selection flag uses the dependency property from ControlsUtility&lt;RFRectangle&gt;.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(ControlsUtility<RFRectangle>.IsSelectedProperty);
            }
            set
            {
                SetValue(ControlsUtility<RFRectangle>.IsSelectedProperty, value);
            }

        }
        #endregion

        #region IRFControl members
        public string RFControlId { get; set; }
        #endregion

        private RectangleGeometry Geomatry { get; set; }

        private void CreateGeometry()
        {
            // With the defaults the box runs from (0,0) to (100,50) with radius 0, giving sharp
            // corners. A radius of 10 rounds each corner by 10 units on both axes.
            Geomatry = new RectangleGeometry(new Rect(0, 0, Width, Height), CornerRadius, CornerRadius);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                CreateGeometry();
                return Geomatry;
            }
        }


        #region IFormControl Members

        /// <summary>
        /// The default is Design, the only mode that shows the marker. The coerce callback returns
        /// the value unchanged.
        /// </summary>
        public static DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
                                                                                     typeof(ViewMode),
                                                                                     typeof(RFRectangle),
                                                                                     new System.Windows.PropertyMetadata(ViewMode.Design,
                                                                                                                         OnModePropertyChanged,
                                                                                                                         OnCoerceMode));



        public ViewMode Mode
        {
            get { return (ViewMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// A mode change redraws the shape so the marker is added or removed.
        /// </summary>
        private static void OnModePropertyChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            (dObj as RFRectangle)?.InvalidateVisual();
        }

        private static object OnCoerceMode(DependencyObject dObj, object obj)
        {
            return obj;
        }

        /// <summary>
        /// The default is None, which draws no marker.
        /// </summary>
        public static DependencyProperty FormControlPrintOptionProperty = DependencyProperty.Register("FormControlPrintOption",
                                                                                                     typeof(FormControlPrintOption),
                                                                                                     typeof(RFRectangle),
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
        private static void OnFormControlPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            var control = dObj as RFRectangle;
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

        #region IRFShapeControl members
        /// <summary>
        /// These members forward to Shape's properties, so a transparent fill set through the
        /// interface is still replaced by null in OnPropertyChanged.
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
        /// The base draws the rectangle first, so the marker is painted over it.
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
                        // The 12 by 12 marker sits in the top-right corner. With Width 100 it
                        // spans x from 88 to 100 and y from 0 to 12.
                        drawingContext.DrawImage(yEveryPage, new Rect(Width-12, 0, 12, 12));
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
