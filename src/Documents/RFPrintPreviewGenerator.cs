/*
 * Abstract generator that turns the page controls a subclass creates into a WPF FixedDocument.
 * GetDocument has the subclass create the pages and then fill in header, body and footer, in that
 * order. It then wraps each page control in its own FixedPage inside a PageContent. RenderPages,
 * which GetDocument does not call, numbers the pages and has each one place its header, body and
 * footer visuals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    public abstract class RFPrintPreviewGenerator
    {
        protected RFPrintPreviewGenerator(IRFDocument rfDocument)
        {
            this.RFDocument = rfDocument;
        }

        public IRFDocument RFDocument{  get; set; }
        public FixedDocument Document { get; private set; }

        public IEnumerable<RFPrintPage> Pages { get; private set; }

        private void PreparePrintPages()
        {
            this.Pages = CreatePages();

            // If CreatePages returns null, all three render steps are skipped and GetDocument then
            // returns a document with no pages.
            if (this.Pages != null)
            {
                this.RenderHeader();
                this.RenderBody();
                this.RenderFooter();
            }
        }

        protected abstract IEnumerable<RFPrintPage>  CreatePages();

        protected abstract void RenderHeader();

        protected abstract void RenderFooter();

        protected abstract void RenderBody();

        public virtual FixedDocument GetDocument()
        {
            return GetDocument(null);
        }

        /// <summary>
        /// A null size falls back to RFDocument.PageSize. The argument only sets the paginator's
        /// page size, and each page control is still sized to RFDocument.PageSize. Each call
        /// rebuilds the pages and replaces Document.
        /// </summary>
        public virtual FixedDocument GetDocument(Size? byThisSize)
        {
            this.PreparePrintPages();
            Document = new FixedDocument();

            if (byThisSize == null) 
                byThisSize = RFDocument.PageSize;

            Document.DocumentPaginator.PageSize = byThisSize.Value;

            // convert each print page to an indivual page with a fixed page
            foreach (var rfPrintPage in this.Pages ?? Enumerable.Empty<RFPrintPage>())
            {
                // print page container
                PageContent pageContent = new PageContent();

                // print page
                FixedPage fixedPage = new FixedPage();

                // remove this visual from its parent, if any
                if (rfPrintPage.Parent != null && rfPrintPage.Parent is FixedPage)
                {
                    (rfPrintPage.Parent as FixedPage).Children.Remove(rfPrintPage);
                }

                // force its height and width to fit the actual page size
                rfPrintPage.Height = RFDocument.PageSize.Height;
                rfPrintPage.Width = RFDocument.PageSize.Width;

                // nest the visible print control with a fixed page
                fixedPage.Children.Add(rfPrintPage);

                // nest the content page with fixed page
                ((IAddChild)pageContent).AddChild(fixedPage);

                // nesting
                Document.Pages.Add(pageContent);
            }

            return Document;
        }

        public virtual void RenderPages()
        {
            // Three pages, for example, get indices 0, 1 and 2, each with TotalPageCount 3. The
            // index is set before OnPageRendering so that overrides see it. The completion hook
            // runs only when at least one page exists.
            if (this.Pages != null && this.Pages.Count() > 0)
            {
                int pageIndex = 0;
                foreach (var page in this.Pages)
                {
                    page.PageIndex = pageIndex;
                    page.TotalPageCount = this.Pages.Count();

                    OnPageRendering(pageIndex, page);
                    pageIndex++;
                }

                OnPageRenderingCompleted();
            }
        }

        /// <summary>
        /// By default the page moves its visuals into its rows and WPF is asked to redraw it; null
        /// pages are skipped.
        /// </summary>
        protected virtual void OnPageRendering(int pageIndex, RFPrintPage page)
        {
            if (page != null)
            {
                page.RenderPrintPage();
                page.InvalidateVisual();
            }
        }

        protected virtual void OnPageRenderingCompleted()
        {
            
        }
    }

}
