namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using System.Printing;

    /// <summary>
    /// Page type configuration. contains page size, page orientation, page type.
    /// </summary>
    public class RFPageTypeInfo
    {
        #region Properties.

        /// <summary>
        /// Gets or sets the page size name.
        /// </summary>
        public PageMediaSizeName PageSizeName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the page size.
        /// </summary>
        public PageMediaSize PageSize
        {
            get
            {
                // A new PageMediaSize is built on every read from the name alone, so width and
                // height come from the standard size for that name.
                return new PageMediaSize(this.PageSizeName);
            }
        }

        /// <summary>
        /// Gets or sets the page orientation.
        /// </summary>
        public PageOrientation Orientation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the page type.
        /// </summary>
        public PageMediaType PageType
        {
            get;
            set;
        }

        #endregion
    }
}
