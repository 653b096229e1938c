using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
	/// <summary>
    /// Base document page contains a set of page levels containte boxes, which
    /// may be initialized by setting the appropriate visual member or extendded so that the box 
    /// can be built dynamically from the page's data.
	/// </summary>
    public class RFDoumentPage : DocumentPage
    {
        /// <summary>
        /// The page size and boxes are left at their DocumentPage defaults, because only the visual
        /// is passed to the base.
        /// </summary>
        public RFDoumentPage(ContainerVisual visual) : base(visual)
        {
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
        }

        public override Rect ContentBox
        {
            get
            {
                return base.ContentBox;
            }
        }

        public Thickness Margin { get; set; }

        /// <summary>
        /// This box and the margin boxes below always return a zero-size rectangle at the origin.
        /// </summary>
        public Rect HeaderBox
        {
            get
            {
                return new Rect(0, 0, 0, 0);    
            }
        }

        public Rect FooterBox
        {
            get
            {
                return new Rect(0, 0, 0, 0);
            }
        }

        public Rect TopMarginBox
        {
            get
            {
                return new Rect(0, 0, 0, 0);
            }
        }

        public Rect BottomMarginBox
        {
            get
            {
                return new Rect(0, 0, 0, 0);
            }
        }

        public Rect LeftMarginBox
        {
            get
            {
                return new Rect(0, 0, 0, 0);
            }
        }

        public Rect RightMarginBox
        {
            get
            {
                return new Rect(0, 0, 0, 0);
            }
        }
    }

}
