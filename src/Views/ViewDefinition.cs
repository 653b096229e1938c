/*
 * Splits a designable view into header, body and footer canvases that all share one view base.
 * Each part reports its document part type, its size, the page it sits in and those children that
 * are document controls, and it shows its custom cursor only while the pointer is directly over
 * the part itself. The body part also keeps a row and column count and a list of cells, and in
 * design mode it outlines the cell at row 0, column 0. ViewPartCell holds one cell's grid position
 * and bounds, and ReflectedCellContainer hosts visuals in its own visual collection.
 */
using VALNEVIK.Brivodex.RF.Core.Presentation.Documents;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design;
using System.Windows.Input;
using VALNEVIK.Brivodex.RF.API.Core.Views;


namespace VALNEVIK.Brivodex.RF.Core.Presentation.Views
{
    public class ViewDefinition
    {
        /// <summary>
        /// All three parts receive the same view base instance.
        /// </summary>
        public ViewDefinition(RFViewBase viewBase)
        {
            Header = new RFHeaderPart(viewBase);
            Body = new RFBodyPart(viewBase);
            Footer = new RFFooterPart(viewBase);
        }

        public RFHeaderPart Header { get; set; }
        public RFBodyPart Body { get; set; }
        public RFFooterPart Footer { get; set; }
        
    }

    public abstract class RFViewPartBase
        : RFDesignerCanvas, IRFDocumentPart
    {
        System.Windows.Input.Cursor _customCursor;
        public abstract DocumentPartType PartType { get; }

        public RFViewPartBase()
        {

        }
        public RFViewPartBase(RFViewBase viewBase): base(viewBase)
        { 
        }

        /// <summary>
        /// Setting null resets Cursor to Arrow at once, but a non-null cursor only takes effect on
        /// the next mouse move.
        /// </summary>
        internal System.Windows.Input.Cursor CustomCursor
        {
            get { return _customCursor; }
            set
            {
                if (_customCursor != value)
                {
                    _customCursor = value;
                    if (_customCursor == null)
                        Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The custom cursor applies only when the pointer is over this canvas and not over one
            // of its children. The last check keeps the same cursor from being assigned again on
            // every move.
            if (Mouse.DirectlyOver != this)
                Cursor = Cursors.Arrow;
            else if (CustomCursor == null)
                Cursor = System.Windows.Input.Cursors.Arrow;
            else if (Cursor != CustomCursor)
                Cursor = CustomCursor;
        }

        public Size PartSize
        {
            get
            {
                // Height is NaN when no explicit height is set, so ActualHeight is used instead;
                // for example, with no Height set and an ActualHeight of 120, the result is
                // (ActualWidth, 120).
                var height = Height;
                if (Double.IsNaN(height)) height = ActualHeight;
                return new Size(ActualWidth, height);
            }
        }

        public IRFDocument ParentPage
        {
            get
            {
                // This is null when the part has no visual parent or its parent is not an
                // IRFDocument.
                return VisualTreeHelper.GetParent(this) as IRFDocument;
            }
        }

        public IEnumerable<IRFDocumentControl> PrintableControls
        {
            get {
                // Enumeration is deferred, so it reflects Children at the moment the caller
                // iterates, and any child that is not an IRFDocumentControl is skipped.
                foreach (var element in Children)
                {
                    if(element is IRFDocumentControl)
                        yield return element as IRFDocumentControl;
                }
            }
        }

    }


    public class RFHeaderPart : RFViewPartBase
    {

        public RFHeaderPart(RFViewBase viewBase) : base(viewBase)
        { 
        }

        public RFHeaderPart()
        {
        }

        public override DocumentPartType PartType
        {
            get { return DocumentPartType.Header; }
        }

        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            return base.ShouldSerializeProperty(dp);
        }

    }

    public class RFBodyPart : RFViewPartBase
    {
        public RFBodyPart(RFViewBase viewBase)
            : base(viewBase)
        {
            // With the default 1 by 1 grid, OnRender draws no cell overlay until Rows or Columns
            // is greater than 1.
            Rows = 1;
            Columns = 1;
        }

        public RFBodyPart() : this(null) 
        { 
        
        }

        public override DocumentPartType PartType
        {
            get { return DocumentPartType.Body; }
        }

        /// <summary>
        /// Cells is never created here, so it stays null until it is assigned, and OnRender
        /// tolerates that.
        /// </summary>
        public List<ViewPartCell> Cells { get; set; }
        public int Rows { get; set; }
        public int Columns { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (View.Mode == ViewMode.Design)
            {
                if (Rows > 1 || Columns > 1)
                {

                    if (Cells != null && Cells.Count > 0)
                    {
                        // Row 0, column 0 is the same cell that ViewPartCell.IsActive reports as
                        // active.
                        var activeCell = Cells.FirstOrDefault(c => c.ColumnIndex == 0 && c.RowIndex == 0);
                        if (activeCell != null)
                        {
                            drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Brushes.DarkGray, 2), activeCell.Rect);
                            // A 6-unit gray line is laid along the right and bottom edges. For
                            // Left 10, Top 20, Width 100 and Height 50, the right line runs from
                            // (110,20) to (110,70) and the bottom line from (10,70) to (110,70).
                            drawingContext.DrawLine(new Pen(Brushes.Gray, 6), new Point(activeCell.Left + activeCell.Width, activeCell.Top), new Point(activeCell.Left + activeCell.Width, activeCell.Top + activeCell.Height));
                            drawingContext.DrawLine(new Pen(Brushes.Gray, 6), new Point(activeCell.Left, activeCell.Top + activeCell.Height), new Point(activeCell.Left + activeCell.Width, activeCell.Top + activeCell.Height));

                            // The 4-unit light gray lines are drawn after the gray ones and along
                            // the same paths, so a 1-unit gray rim shows on each side of them.
                            drawingContext.DrawLine(new Pen(Brushes.LightGray, 4), new Point(activeCell.Left + activeCell.Width, activeCell.Top), new Point(activeCell.Left + activeCell.Width, activeCell.Top + activeCell.Height));
                            drawingContext.DrawLine(new Pen(Brushes.LightGray, 4), new Point(activeCell.Left, activeCell.Top + activeCell.Height), new Point(activeCell.Left + activeCell.Width, activeCell.Top + activeCell.Height));
                        }
                    }
                }
            }
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        /// <summary>
        /// Invalidating forces OnRender to run again, so the overlay follows size changes.
        /// </summary>
        void addedVis_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateVisual();
        }
    }

    public class RFFooterPart : RFViewPartBase
    {
        public RFFooterPart()
        {
        }

        public RFFooterPart(RFViewBase viewBase): base(viewBase)
        {
        }

        public override DocumentPartType PartType
        {
            get { return DocumentPartType.Footer; }
        }
    }

    public class ViewPartCell
    {
        public ViewPartCell()
        {
            RowIndex = 0;
            ColumnIndex = 0;
        }

        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// A cell is active only at row 0, column 0, whatever its bounds.
        /// </summary>
        public bool IsActive
        {
            get { return RowIndex == 0 && ColumnIndex == 0; }
        }

        public Rect Rect
        {
            // The WPF Rect constructor throws if Width or Height is negative.
            get { return new Rect(Left, Top, Width, Height); }
        }
    }

    /// <summary>
    /// ReflectedCellContainer hosts a collection of visual elements
    /// </summary>
    public class ReflectedCellContainer : FrameworkElement
    {
        /// <summary>
        /// Because the collection is created with this element as its parent, each added visual
        /// becomes a visual child of the container.
        /// </summary>
        VisualCollection _children;

        public ReflectedCellContainer()
        {
            _children = new VisualCollection(this);
        }

        // Add a child visual to the host.
        public void AddVisual(Visual visual)
        {
            _children.Add(visual);
        }


        protected override Visual GetVisualChild(int index)
        {
            // An out-of-range index returns null instead of throwing.
            if (index < 0 || index >= _children.Count)
            {
                return null;
            }

            return _children[index];
        }

        /// <summary>
        /// WPF reads this count to decide which indexes it passes to GetVisualChild during layout,
        /// rendering and hit testing.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return _children.Count; }
        }


        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

        }
    }

}
