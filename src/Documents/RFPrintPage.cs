/*
 * Models a printable page as a WPF control built in code. RFPageSizeInfo holds the page size,
 * margins and header and footer heights, and from them derives the content area and the height
 * left for the body. RFPrintPage wraps a three-row grid for header, body and footer in a border
 * and sizes it from that info. RenderPrintPage moves the assigned header, body and footer elements
 * into their rows, and RFPrintPreviewGenerator.RenderPages sets PageIndex and TotalPageCount
 * first.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    public class RFPageSizeInfo
    {
        public virtual Size PageSize { get; set; }

        public virtual Thickness PageMargin { get; set; }

        /// <summary>
        /// The page minus its margins: an 800 by 1000 page with 50 on every side gives a 700 by 900
        /// rectangle at (50, 50). Margins that add up to more than the page give a negative width
        /// or height, which the Rect constructor rejects with an exception.
        /// </summary>
        public Rect ContentArea
        {
            get
            {
                return new Rect(
                PageMargin.Left,
                PageMargin.Top,
                this.PageSize.Width - PageMargin.Left - PageMargin.Right,
                this.PageSize.Height - PageMargin.Top - PageMargin.Bottom);
            }
        }

        public virtual double HeaderHeight { get; set; }

        public virtual double FooterHeight { get; set; }

        /// <summary>
        /// With the 900 content height above, a 100 header and a 60 footer leave 740. Nothing keeps
        /// the result from going negative.
        /// </summary>
        public double BodyHeight
        {
            get { return this.ContentArea.Height - this.HeaderHeight - this.FooterHeight; }
        }
    }

    public class RFPrintPage : UserControl
    {
        /// <summary>
        /// InitialiseComponents must run before SetupPageSize, because SetupPageSize writes to the
        /// PART_ containers that InitialiseComponents creates.
        /// </summary>
        public RFPrintPage(RFPageSizeInfo pageSizeInfo)
        {
            InitialiseComponents();

            this.PageSizeInfo = pageSizeInfo;
            SetupPageSize();

            this.Loaded += OnPrintPageLoaded;
        }

        private void SetupPageSize()
        {
            // Without size info the page keeps automatic sizing and its containers keep their
            // default heights.
            if (this.PageSizeInfo == null)
            {
                return;
            }

            // force this and its child components dimensions to fit the page size
            this.Width = this.PageSizeInfo.PageSize.Width;
            this.Height = this.PageSizeInfo.PageSize.Height;

            // we need to set the material design page margin to the outer most components
            PART_OuterBorder.Padding = this.PageSizeInfo.PageMargin;

            // height of the header, footer. Body is automatically figured out.
            PART_HeaderContainer.Height = this.PageSizeInfo.HeaderHeight;
            // Only the header and footer get fixed heights; the star-sized body row takes the
            // rest, which matches BodyHeight.
            PART_FooterContainer.Height = this.PageSizeInfo.FooterHeight;

            this.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Hook for subclasses, attached in the constructor and run when WPF raises Loaded; it does
        /// nothing here.
        /// </summary>
        protected virtual void OnPrintPageLoaded(object sender, RoutedEventArgs e)
        {
            
        }
        
        /// <summary>
        /// The rows are auto, star and auto, and the header, footer and body grids go into rows 0,
        /// 2 and 1. The body therefore fills the space between the fixed-height header and footer.
        /// </summary>
        private void InitialiseComponents()
        {
            PART_OuterBorder = new Border() { Background = Brushes.Transparent };

            // --- Start: Grid row definitions ----
            PART_OuterGrid = new Grid() { Background = Brushes.Transparent };
            PART_OuterGrid.RowDefinitions.Add(
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            PART_OuterGrid.RowDefinitions.Add(
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            PART_OuterGrid.RowDefinitions.Add(
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // --- End: Grid row definitions ----


            PART_HeaderContainer = new Grid();
            PART_HeaderContainer.SetValue(Grid.RowProperty, 0);
            PART_HeaderContainer.Background = Brushes.Transparent;
            PART_OuterGrid.Children.Add(PART_HeaderContainer);

            PART_FooterContainer = new Grid();
            PART_FooterContainer.SetValue(Grid.RowProperty, 2);
            PART_FooterContainer.Background = Brushes.Transparent;
            PART_OuterGrid.Children.Add(PART_FooterContainer);

            PART_BodyContainer = new Grid();
            PART_BodyContainer.SetValue(Grid.RowProperty, 1);
            PART_BodyContainer.Background = Brushes.Transparent;
            PART_OuterGrid.Children.Add(PART_BodyContainer);

            PART_OuterBorder.Child = PART_OuterGrid;

            this.Content = PART_OuterBorder;
        }

        /// <summary>
        /// Outer most border of the print page
        /// <see cref="PART_OuterBorder"/>
        /// <see cref="PART_OuterGrid"/>
        /// <see cref="PART_FooterContainer"/>
        /// <see cref="PART_HeaderContainer"/>
        /// </summary>
        protected Border PART_OuterBorder { get; private set; }

        protected Grid PART_OuterGrid { get; private set; }

        /// <summary>
        /// Contains print page header
        /// </summary>
        protected Grid PART_HeaderContainer { get; private set; }

        /// <summary>
        /// Contains actual print page content
        /// </summary>
        protected Grid PART_BodyContainer { get; private set; }

        /// <summary>
        /// Contains print page footer
        /// </summary>
        protected Grid PART_FooterContainer { get; private set; }


        public RFPageSizeInfo PageSizeInfo { get; private set; }


        /// <summary>
        /// Contains header of the FixedPage
        /// </summary>
        public UIElement HeaderVisual { get; set; }

        /// <summary>
        /// Contains footer of the fixed page
        /// </summary>
        public UIElement FooterVisual { get; set; }

        /// <summary>
        /// Contains body of the FixedPage
        /// </summary>
        public UIElement BodyVisual { get; set; }

        /// <summary>
        /// Each container is cleared before its element is added, so repeated calls don't stack
        /// copies and an element already in that row is detached before it is re-added. A null
        /// element leaves that row's earlier content in place.
        /// </summary>
        public virtual void  RenderPrintPage()
        {
            {
                if (this.HeaderVisual != null)
                {
                    this.PART_HeaderContainer.Children.Clear();
                    this.PART_HeaderContainer.Children.Add(this.HeaderVisual);
                }

                if (this.FooterVisual != null)
                {
                    this.PART_FooterContainer.Children.Clear();
                    this.PART_FooterContainer.Children.Add(this.FooterVisual);
                }

                if (this.BodyVisual != null)
                {
                    this.PART_BodyContainer.Children.Clear();
                    this.PART_BodyContainer.Children.Add(this.BodyVisual);
                }
            }
        }

        #region P13 methods

        public IRFControl P13Footnote;
        public bool IsP13FlagOn;

        /// <summary>
        /// True whenever a footnote control has been assigned; this class never reads IsP13FlagOn.
        /// </summary>
        public bool ToHandleP13Footnote
        {
            get { return this.P13Footnote != null; }            
        }

        #endregion

        /// <summary>
        /// Zero-based position, assigned before the page is rendered.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Number of pages in the generator's sequence; every page gets the same value.
        /// </summary>
        public int TotalPageCount { get; set; }
    }
}
