using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Xps;
using System.Xml.Linq;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;
using VALNEVIK.Brivodex.RF.Core.Presentation.Documents;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Views
{
    /// <summary>
    /// The print preview of a workspace's view: a DocumentViewer showing the pages of the view.
    /// Its DataContext is the workspace (set by Bind); the pages are built again when the workspace
    /// is set, when the preview is shown and when the workspace shows a new preview.
    /// Zoom, IncreaseZoom, FitToWidth, FitToMaxPagesAcross, NextPage, PreviousPage and the Can*
    /// properties are the DocumentViewer's own.
    /// </summary>
    public class RFPrintView : DocumentViewer, IRFPrintView
    {
        public RFPrintView()
        {
            this.DataContextChanged += OnPrintViewDataContextChanged;
            this.IsVisibleChanged += OnPrintViewIsVisibleChanged;
        }

        void OnPrintViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.RefreshDocument();
        }

        void OnPrintViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                this.RefreshDocument();
            }
        }

        /// <summary>
        /// The view of the workspace this preview is bound to; null without one.
        /// </summary>
        RFViewBase View
        {
            get
            {
                var workspace = this.DataContext as IRFWorkspaceViewModel;
                return workspace != null ? workspace.View as RFViewBase : null;
            }
        }

        public bool HasPages
        {
            get { return this.Document != null && this.Document.DocumentPaginator.PageCount > 0; }
        }

        /// <summary>
        /// True while the preview holds a document built from the view whose page count is known.
        /// </summary>
        public bool HasValidDocument
        {
            get { return this.Document is FixedDocument && this.Document.DocumentPaginator.IsPageCountValid; }
        }

        /// <summary>
        /// Builds the pages of the workspace's view again, at the workspace's printing scale. Without
        /// a view the preview is emptied.
        /// </summary>
        public void RefreshDocument()
        {
            RFViewBase view = this.View;
            if (view == null)
            {
                this.Document = null;
            }
            else
            {
                var workspace = this.DataContext as RFWorkspaceViewModelBase;
                var generator = new RFViewPrintPreviewGenerator(view,
                    new Scaling(workspace != null ? workspace.PrintingScalePercentage : Scaling.Normal));
                FixedDocument document = generator.GetDocument();
                // Puts the header, body and footer copies into their page containers.
                generator.RenderPages();
                this.Document = document;
            }

            // The ribbon's print and preview commands depend on the pages.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Sends the pages to the default print queue with the given ticket.
        /// </summary>
        public void Print(PrintTicket printTicket)
        {
            if (!this.HasPages)
            {
                this.RefreshDocument();
            }

            var document = this.Document as FixedDocument;
            if (document == null)
            {
                return;
            }

            using (PrintQueue printQueue = LocalPrintServer.GetDefaultPrintQueue())
            {
                XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
                writer.Write(document, printTicket);
            }
        }
    }

    /// <summary>
    /// Builds the print pages of a view: each page holds a copy of the header and of the footer,
    /// and a page-high slice of the body, all at the given scale. Copies are made through the
    /// controls' serializers, as the layout file does.
    /// </summary>
    internal class RFViewPrintPreviewGenerator : RFPrintPreviewGenerator
    {
        private readonly RFViewBase _view;
        private readonly Scaling _scaling;
        private List<RFPrintPage> _pages;
        private XElement _header;
        private XElement _body;
        private XElement _footer;

        public RFViewPrintPreviewGenerator(RFViewBase view, Scaling scaling)
            : base(view)
        {
            _view = view;
            _scaling = scaling;
        }

        protected override IEnumerable<RFPrintPage> CreatePages()
        {
            _header = null;
            _body = RFViewSerializer.SerializeBodyComponents(_view);
            _footer = null;

            int pagesAcross, pageCount;
            RFPageSizeInfo pageSizeInfo = GetPageSizeInfo(out pagesAcross, out pageCount);
            _pages = Enumerable.Range(0, pageCount)
                .Select(i => (RFPrintPage)new RFViewPrintPage(pageSizeInfo, _view)).ToList();
            return _pages;
        }

        /// <summary>
        /// The largest whole percentage, at most 100, at which the view prints on no more than the
        /// given pages across and down; the least scale when none is small enough.
        /// </summary>
        public static int GetFitToPagesPercentage(RFViewBase view, int pagesWide, int pagesTall)
        {
            for (int percentage = Scaling.Normal; percentage > Scaling.Min; percentage--)
            {
                int pagesAcross, pagesDown;
                new RFViewPrintPreviewGenerator(view, new Scaling(percentage)).GetPageSizeInfo(out pagesAcross, out pagesDown);
                if (pagesAcross <= pagesWide && pagesDown <= pagesTall)
                {
                    return percentage;
                }
            }
            return Scaling.Min;
        }

        /// <summary>
        /// The printed page at this scale, and how many pages the view runs over: across, as many
        /// as its rightmost control needs, and down, as many as the body's lowest control needs.
        /// </summary>
        private RFPageSizeInfo GetPageSizeInfo(out int pagesAcross, out int pagesDown)
        {
            // A view shown nowhere is laid out at its page size, so that its parts have their
            // heights and its page colour and watermark their place.
            if (VisualTreeHelper.GetParent(_view) == null)
            {
                _view.Measure(_view.PageSize);
                _view.Arrange(new Rect(_view.PageSize));
            }

            var pageSizeInfo = new RFPageSizeInfo()
            {
                PageSize = RFDocument.PageSize,
                PageMargin = RFDocument.PageMargin,
                HeaderHeight = GetScaledPartHeight(DocumentPartType.Header),
                FooterHeight = GetScaledPartHeight(DocumentPartType.Footer)
            };

            // The body runs over as many pages as its lowest control needs at this scale; the
            // designed body fills one page at 100 %.
            double bodyBottom = _view.BodyItems.OfType<FrameworkElement>()
                .Select(e => e.Margin.Top + e.ActualHeight).DefaultIfEmpty(0).Max();
            double scaledBodyBottom = _scaling.Scale(new Size(0, bodyBottom)).Height;
            pagesDown = pageSizeInfo.BodyHeight > 0
                ? Math.Max(1, (int)Math.Ceiling(scaledBodyBottom / pageSizeInfo.BodyHeight))
                : 1;

            double rightEdge = _view.Parts.SelectMany(p => p.Children.OfType<FrameworkElement>())
                .Select(e => e.Margin.Left + e.ActualWidth).DefaultIfEmpty(0).Max();
            pagesAcross = Math.Max(1, (int)Math.Ceiling(_scaling.Scale(new Size(rightEdge, 0)).Width / pageSizeInfo.ContentArea.Width));
            return pageSizeInfo;
        }

        protected override void RenderHeader()
        {
            foreach (RFPrintPage page in _pages)
            {
                page.HeaderVisual = CreatePartVisual(RFViewSerializer.CloneHeaderContainer(_view, ref _header), 0);
            }
        }

        protected override void RenderBody()
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                var surface = new Canvas();
                foreach (UIElement control in RFViewSerializer.DeserializeBodyComponents(_body).Where(c => c != null))
                {
                    surface.Children.Add(control);
                }
                _pages[i].BodyVisual = CreatePartVisual(surface, i * _pages[i].PageSizeInfo.BodyHeight);
            }
        }

        protected override void RenderFooter()
        {
            foreach (RFPrintPage page in _pages)
            {
                page.FooterVisual = CreatePartVisual(RFViewSerializer.CloneFooterContainer(_view, ref _footer), 0);
            }
        }

        /// <summary>
        /// The copies on a page are in View mode, its page numbers show this page of the page
        /// count, and the controls that their print option keeps off this page are left out.
        /// </summary>
        protected override void OnPageRendering(int pageIndex, RFPrintPage page)
        {
            foreach (Panel surface in new[] { page.HeaderVisual, page.BodyVisual, page.FooterVisual }.Cast<Border>().Select(b => b.Child))
            {
                foreach (UIElement control in surface.Children.OfType<UIElement>().ToList())
                {
                    var formControl = control as IFormControl;
                    var pageNumber = control as RFPageNumber;
                    if (formControl != null)
                    {
                        formControl.Mode = ViewMode.View;
                        FormControlPrintOption option = formControl.FormControlPrintOption;
                        if (option == FormControlPrintOption.Exclude
                            || (option == FormControlPrintOption.OnFirstPageOnly && page.PageIndex != 0)
                            || (option == FormControlPrintOption.LastPage && page.PageIndex != page.TotalPageCount - 1))
                        {
                            surface.Children.Remove(control);
                        }
                    }
                    else if (pageNumber != null)
                    {
                        pageNumber.CurrentPage = page.PageIndex + 1;
                        pageNumber.TotalPages = page.TotalPageCount;
                    }
                }
            }
            base.OnPageRendering(pageIndex, page);
        }

        /// <summary>
        /// Height of a view part on the printed page, at the print scale.
        /// </summary>
        private double GetScaledPartHeight(DocumentPartType partType)
        {
            IRFDocumentPart part = RFDocument.DocumentParts.FirstOrDefault(p => p.PartType == partType);
            double height = part != null ? part.PartSize.Height : 0;
            return double.IsNaN(height) ? 0 : _scaling.Scale(new Size(0, height)).Height;
        }

        /// <summary>
        /// Shows a panel of copied controls (placed by their margins, as the design surface does)
        /// at the print scale, moved up by the offset of this page into the part; what lies outside
        /// is clipped.
        /// </summary>
        private UIElement CreatePartVisual(Panel surface, double offset)
        {
            var transform = new TransformGroup();
            transform.Children.Add(new ScaleTransform(_scaling.Width, _scaling.Height));
            transform.Children.Add(new TranslateTransform(0, -offset));
            surface.RenderTransform = transform;

            return new Border() { ClipToBounds = true, Child = surface };
        }
    }

    /// <summary>
    /// A print page of a view, painted with the view's page colour and watermark.
    /// </summary>
    internal class RFViewPrintPage : RFPrintPage
    {
        private readonly RFViewBase _view;

        public RFViewPrintPage(RFPageSizeInfo pageSizeInfo, RFViewBase view)
            : base(pageSizeInfo)
        {
            _view = view;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            _view.RenderPageBackground(drawingContext);
        }
    }
}
