using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    /// <summary>
    /// A "preview" adorner that partially "drags out" new RFComponents based on the RFComponentToolBox selections.
    /// </summary>
    public class InsertControlPreviewAdorner : Adorner
    {
        private Point? startPoint; //when the mousedown event happens when dragging out RFComponent from the ToolBox
        private Point? endPoint;
        private Pen rubberbandPen;
        private RFDesignerCanvas designerCanvas;

        /// <summary>
        /// dragStartPoint may be null, in which case no preview rectangle is drawn at all.
        /// </summary>
        public InsertControlPreviewAdorner(RFDesignerCanvas designerCanvas, Point? dragStartPoint) : base(designerCanvas)
        {
            this.designerCanvas = designerCanvas;
            startPoint = dragStartPoint;
            rubberbandPen = new Pen(Brushes.Black, 1);
            // Dash pattern of 2 units on, 2 units off, offset by 1.
            rubberbandPen.DashStyle = new DashStyle(new double[] { 2.0 }, 1);

        }

        /// <summary>
        /// OnMouseMove for InsertControlPreviewAdorner object.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "selectionBandAdorner", Justification = "Adorner is added to adorner layer and will be removed on mouse up.")]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Capture keeps move events coming while the pointer leaves the canvas mid-drag;
            // moving with the button up ends the capture.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }

                endPoint = e.GetPosition(this);

                InvalidateVisual();
            }
            else
            {
                if (IsMouseCaptured) ReleaseMouseCapture();
            }

            // Marked handled so the canvas underneath does not react to the same move while the
            // preview is shown.
            e.Handled = true;
        }

        /// <summary>
        /// When the mouse is released...
        /// </summary>        
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Mouse up always ends the preview: capture is released and the adorner removes itself
            // from the canvas's adorner layer.
            base.OnMouseUp(e);
            //Release the mouse capture and stop tracking it.
            if (IsMouseCaptured) ReleaseMouseCapture();

            //Remove this adorner from the adorner layer.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(designerCanvas);
            if (adornerLayer != null) adornerLayer.Remove(this);

        }


        /// <summary>
        /// Draw a dashed line rectangle on screen to illustrate what is being selected.
        /// </summary>
        /// <param name="dc">The drawing content of this adorner.</param>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // Without a background the OnMouseMove event won't be fired
            // Since we are rendering the rectangle ourselves, the color doesn't really matter
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));

            // Nothing is drawn until the first move with the button down has set an end point.
            if (startPoint.HasValue && endPoint.HasValue)
            {
                // Rect accepts the two corners in any order, so dragging up or left still gives a
                // positive size.
                dc.DrawRectangle(Brushes.Transparent, rubberbandPen, new Rect(startPoint.Value, endPoint.Value));
            }
        }
    }
}
