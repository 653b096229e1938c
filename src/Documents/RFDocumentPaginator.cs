using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    internal class tst
    {
        public tst()
        {
            PageMediaSize pageSize = new PageMediaSize(PageMediaSizeName.ISOA4);
        }
    }
    /// <summary>
    /// Base implementation of DocumentPaginator.
    /// Works in conjunction with a RFDocumentPaginatorSource implementation that presents an 
    /// instance of this class to the System.Windows.Document.DocumentPaginator
    /// </summary>
    /// <remarks>Implementations need only implement the <see cref="CreateDocumentBody"/> model. 
    /// For adding headers, footers, watermarks etc, simply override the associated virtual methods 
    /// <see cref="CreateWatermark"/> <see cref="CreateDocumentHeader"/> <see cref="CreateDocumentFooter"/>
    /// </remarks>
    public abstract class RFDocumentPaginator : DocumentPaginator
    {
        /// <summary>
        /// Cache the total page count after the first creation.
        /// No need to track changes on the source so the page count should remain the same.
        /// </summary>
        private int _totalPageCount = -1;

        /// <summary>
        /// This is returned as Source, so the print system sees the container and not this
        /// paginator.
        /// </summary>
        private readonly RFDocumentPaginatorSource DocPaginatorSource;

        private DocumentPaginator internalPaginator;

        private FlowDocument printableDocument;

        /// <summary>
        /// Base implementation of DocumentPaginator
        /// </summary>
        /// <param name="docPaginator">The container that holds this instance</param>
        /// <param name="rfDocument">The RF document to print</param>
        public RFDocumentPaginator(RFDocumentPaginatorSource docPaginator, IRFDocument rfDocument)
        {
            DocPaginatorSource = docPaginator;
            RFDocument = rfDocument;

            // create the the internal FlowDocument that will be paginated and displayed for actual printing
            printableDocument = new FlowDocument();
            // Page width and height and a single full-width column are all taken from the
            // document's actual size, so the body flows in one column per page.
            printableDocument.PageWidth = RFDocument.ActualSize.Width;
            printableDocument.PageHeight = RFDocument.ActualSize.Height;
            printableDocument.ColumnWidth = rfDocument.ActualSize.Width;

            // PageSize must be set before the internal paginator is created, because the end of
            // this constructor copies it across.
            PageSize = RFDocument.ActualSize;

            //generates the internal printable document
            CreateDocument();

            // the internal paginator
            internalPaginator = (((IDocumentPaginatorSource)printableDocument).DocumentPaginator);

            // The FlowDocument paginator has its own PageSize, and that value drives its layout.
            internalPaginator.PageSize = PageSize;
        }

        /// <summary>
        /// Document generator method that controls the complete generation of the document.
        /// Creates the core document.
        /// </summary>
        private void CreateDocument()
        {
            CreateDocumentBody(printableDocument);
        }

        /// <summary>
        /// Creates the body/core of the document
        /// </summary>
        /// <param name="printableDoc"></param>
        protected abstract void CreateDocumentBody(FlowDocument printableDoc);

        /// <summary>
        /// Override to create a watermark for this print document
        /// </summary>
        /// <returns></returns>
        protected virtual void CreateWatermark(DrawingContext dtx)
        {
        }

        /// <summary>
        /// Override to create a header for this print document
        /// </summary>
        virtual protected void CreateDocumentHeader(FlowDocument page)
        {
        }

        /// <summary>
        /// Override to create a footer for this print document
        /// </summary>
        virtual protected void CreateDocumentFooter(FlowDocument page, int pageNum)
        {
        }

        #region Public methods/props 

        /// <summary>
        /// The underlying report form
        /// </summary>
        protected IRFDocument RFDocument { get; private set; }
        #endregion

        #region DocumentPaginator members

        public override DocumentPage GetPage(int pageNumber)
        {
            // The body page comes from the internal paginator. The layers built below are stacked
            // in order as background, watermark, header, body, then footer, with later children
            // drawn on top.
            DocumentPage page = internalPaginator.GetPage(pageNumber);

            // Create a white background for document margins, plus watermark
            ContainerVisual visual = new ContainerVisual();
            DrawingVisual paperBackground = new DrawingVisual();
            // The background rectangle is 30 units wider than the document width, so the page
            // colour also covers a strip past the right edge.
            using (DrawingContext dtx = paperBackground.RenderOpen())
            {
                //Report form color is the default page color
                dtx.DrawRectangle(
                    RFDocument.PageColor, null,
                    new Rect(0, 0, RFDocument.ActualSize.Width + 30, RFDocument.ActualSize.Height));
            }
            visual.Children.Add(paperBackground);

            // Creates the watermark
            DrawingVisual watermark = new DrawingVisual();
            using (DrawingContext dtx = watermark.RenderOpen())
            {
                CreateWatermark(dtx);
            }
            visual.Children.Add(watermark);

            // Creates the header
            FlowDocument headerDocument = new FlowDocument();
            CreateDocumentHeader(headerDocument);
            // The header and footer are each paginated separately, and only their first page is
            // used. Content that overflows one page is dropped.
            DocumentPaginator headerPP = (((IDocumentPaginatorSource)headerDocument).DocumentPaginator);
            headerPP.PageSize = PageSize;

            // headerPP is already dereferenced on the line above, so this check can never be
            // false.
            if (headerPP != null)
            {
                // The 'as' cast gives null if the page visual is not a DrawingVisual.
                DrawingVisual headerVisual = headerPP.GetPage(0).Visual as DrawingVisual;
                visual.Children.Add(headerVisual);
            }

            // Add actual content, with offset
            visual.Children.Add(page.Visual);

            // Creates the footer
            FlowDocument footerDocument = new FlowDocument();
            CreateDocumentFooter(footerDocument, pageNumber);
            DocumentPaginator footerPP = (((IDocumentPaginatorSource)footerDocument).DocumentPaginator);
            footerPP.PageSize = PageSize;
            if (footerPP != null)
            {
                DrawingVisual footerVisual = footerPP.GetPage(0).Visual as DrawingVisual;
                // The footer is laid out at the top of its own page, so it is moved down until its
                // content ends as far above the page bottom as it starts below the top.
                Rect footerBounds = footerVisual != null ? footerVisual.DescendantBounds : Rect.Empty;
                if (!footerBounds.IsEmpty)
                    footerVisual.Offset = new Vector(0, PageSize.Height - footerBounds.Bottom - footerBounds.Top);
                visual.Children.Add(footerVisual);
            }

            // Update the bleed and content areas
            return new DocumentPage(visual, PageSize, Rect.Empty, Rect.Empty);
        }


        /// <summary>
        /// The rectangle is shifted by both horizontal margins and both vertical margins. For
        /// example, margins of 10 on each side move it by (20, 20).
        /// </summary>
        private Rect Move(Rect rect)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }
            else
            {
                return new Rect(
                    rect.Left + RFDocument.PageMargin.Left + RFDocument.PageMargin.Right,
                    rect.Top + RFDocument.PageMargin.Top + RFDocument.PageMargin.Bottom,
                    rect.Width,
                    rect.Height);
            }
        }

        public override bool IsPageCountValid
        {
            get { return internalPaginator.IsPageCountValid; }
        }

        public override int PageCount
        {
            get { return internalPaginator.PageCount; }
        }

        /// <summary>
        /// This value is cached after the first count, and it is recomputed only while the cached
        /// value is unset or the internal count is invalid.
        /// </summary>
        public int TotalPages
        {
            get
            {
                // compute total pages only if it is invalid
                if (_totalPageCount < 0 || (!internalPaginator.IsPageCountValid))
                {
                    // ComputePageCount forces the internal paginator to finish laying out every
                    // page.
                    internalPaginator.ComputePageCount();
                    _totalPageCount = internalPaginator.PageCount;
                }
                return _totalPageCount;
            }
        }

        public override Size PageSize
        {
            get;
            set;
        }

        public override IDocumentPaginatorSource Source
        {
            get { return DocPaginatorSource; }
        }
        #endregion
    }
}
