/*
 * Draws a dashed rubber-band rectangle over the designer canvas while the left button is held, and
 * reselects on every move the canvas children the band fully encloses. The adorner captures the
 * mouse on the first move with the button down. On mouse up it removes itself from the canvas's
 * adorner layer, so one instance serves a single drag. The start point comes from the constructor
 * and the end point follows the pointer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    public class SelectionBandAdorner : Adorner
    {
        private Point? startPoint;
        private Point? endPoint;
        private Pen rubberbandPen;
        private RFDesignerCanvas designerCanvas;

        public SelectionBandAdorner(RFDesignerCanvas designerCanvas, Point? dragStartPoint)
            : base(designerCanvas)
        {
            this.designerCanvas = designerCanvas;
            startPoint = dragStartPoint;
            // DashStyle lengths are multiples of pen thickness, so {2} with offset 1 gives dashes
            // and gaps of two pixels each.
            rubberbandPen = new Pen(SystemColors.MenuHighlightBrush, 1);
            rubberbandPen.DashStyle = new DashStyle(new double[] { 2 }, 1);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "selectionBandAdorner", Justification = "Adorner is added to adorner layer and will be removed on mouse up.")]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                {
                    CaptureMouse();
                }

                endPoint = e.GetPosition(this);
                // Every move recomputes the whole selection before the band is redrawn.
                UpdateSelection();
                InvalidateVisual();
            }
            else
            {
                // Moving with the button released only drops the capture and leaves the selection
                // as it is.
                if (IsMouseCaptured) ReleaseMouseCapture();
            }

            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {            
            if (IsMouseCaptured) ReleaseMouseCapture();
            
            //Remove this adorner from the adorner layer.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(designerCanvas);
            // Once removed, the adorner receives no more input, so a later drag needs a new
            // instance.
            if (adornerLayer != null) adornerLayer.Remove(this);

            e.Handled = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize)); // without a background the OnMouseMove event won't be fired

            // Until the first move with the button held, only the transparent hit-test background
            // is drawn.
            if (startPoint.HasValue && endPoint.HasValue)
            {                
                dc.DrawRectangle(Brushes.Transparent, rubberbandPen, new Rect(startPoint.Value, endPoint.Value));              
            }
        }

        /// <summary>
        /// Rebuilds the selection from scratch by clearing it and then adding each visible
        /// selectable child whose bounds lie completely inside the band. Example: a band from 0,0
        /// to 100,100 selects a child spanning 10,10 to 60,40, but not one spanning 90,90 to
        /// 120,110.
        /// </summary>
        private void UpdateSelection()
        {
            designerCanvas.SelectionService.ClearSelection();
            // Rect built from two points normalises their order, so dragging up or left yields the
            // same band as dragging down or right.
            Rect rubberBand = new Rect(startPoint.Value, endPoint.Value);
            // The foreach casts every canvas child to FrameworkElement, so the canvas must hold
            // only such elements.
            foreach (FrameworkElement visual in designerCanvas.Children)
            {
                if (visual.Visibility==Visibility.Visible)
                {
                    Rect visualBounds = VisualTreeHelper.GetDescendantBounds(visual);
                    // Descendant bounds cover the child's whole subtree in its own coordinates,
                    // and TransformToAncestor maps them into canvas coordinates, including any
                    // render transforms.
                    Rect visualRect = visual.TransformToAncestor(designerCanvas).TransformBounds(visualBounds);
                    if (rubberBand.Contains(visualRect))
                    {
                        // Enclosed children that do not implement ISelectableComponent are
                        // skipped.
                        if (visual is ISelectableComponent)
                        {
                            designerCanvas.SelectionService.AddToSelection(visual as ISelectableComponent); 
                        }
                    }
                }
            }
        }
    }
}
