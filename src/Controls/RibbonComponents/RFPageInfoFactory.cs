/*
 * Supplies the page sizes, orientations and margin presets the ribbon offers. Sizes and
 * orientations come from the default printer's PrintCapabilities when a queue can be opened, and
 * from built-in lists otherwise. Every printer query creates a new PrintDialog and reads the queue
 * again. Nothing is cached, so each member that needs the printer pays that cost and may see a
 * different result from one call to the next. Margin presets are plain objects built fresh on each
 * call and measured in centimetres, while page sizes are in 1/96-inch pixels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public class RFPageInfoFactory
    {
       /// <summary>
       /// Fallback sizes are in 1/96-inch pixels; for example, A4 is 21 cm * 96 / 2.54 ≈ 793.70 px
       /// wide.
       /// </summary>
       private static IEnumerable<PageMediaSize> GetDefaultPageSizesIfNoDefaultPrinterAvailable()
        {
            return new List<PageMediaSize>
                    {
                        new PageMediaSize(PageMediaSizeName.ISOA4, 793.700787401575d, 1122.51968503937d),
                        new PageMediaSize(PageMediaSizeName.ISOA3, 1122.51968503937d,1587.40157480315d),
                        new PageMediaSize(PageMediaSizeName.NorthAmericaLetter,816,1056),
                        new PageMediaSize(PageMediaSizeName.NorthAmericaTabloid,1056,1632),
                        new PageMediaSize(PageMediaSizeName.NorthAmericaLegal,816,1344)
                    };
        }

        private static ReadOnlyCollection<PageOrientation> GetDefaultPageOrientationsIfNoDefaultPrinterAvailable()
        {
            return new List<PageOrientation>
                    {
                        PageOrientation.Portrait,
                        PageOrientation.Landscape
                    }.AsReadOnly();
        }

        /// <summary>
        /// The list always starts with an Unknown entry that has no width or height. That entry is
        /// followed by either the printer's sizes or the fallback list, so the returned collection
        /// is never null.
        /// </summary>
        public static ReadOnlyCollection<PageMediaSize> GetAvailablePageSizes()
        {
            var pageSizes = new List<PageMediaSize>
            {
                new PageMediaSize(PageMediaSizeName.Unknown)
            };
            var printCapabilites = GetLocalSystemPrintCapabilities();
            if (printCapabilites != null)
            {
                pageSizes.AddRange(printCapabilites.PageMediaSizeCapability);
                return pageSizes.AsReadOnly();
            }

            var defpagesizes = GetDefaultPageSizesIfNoDefaultPrinterAvailable();
            pageSizes.AddRange(defpagesizes);
            return pageSizes.AsReadOnly();

        }

        /// <summary>
        /// Reads the printer capabilities twice, once through IsDefaultPrinterAvailable and once
        /// here, so it returns null if the second read fails. Without a printer it returns Portrait
        /// and Landscape.
        /// </summary>
        public static ReadOnlyCollection<PageOrientation> GetAvailablePageOrientation()
        {
            if (IsDefaultPrinterAvailable)
            {
                 var capabilites = GetLocalSystemPrintCapabilities();
                 if (capabilites == null)
                 {
                     return null;
                 }
                 return capabilites.PageOrientationCapability;
            }
            return GetDefaultPageOrientationsIfNoDefaultPrinterAvailable();
        }

        /// <summary>
        /// Any exception while creating the dialog, opening the queue or reading capabilities is
        /// logged and turned into null. A dialog without a queue also gives null, and callers treat
        /// null as no printer.
        /// </summary>
        private static PrintCapabilities GetLocalSystemPrintCapabilities()
        {

            try
            {
                var dialog = new PrintDialog();
                // The dialog opens a new queue and print server on each call; both are released
                // once the capabilities are read.
                using (var queue = dialog.PrintQueue)
                using (queue != null ? queue.HostingPrintServer : null)
                {
                    return queue != null? queue.GetPrintCapabilities(): null;
                }
            }
            catch(Exception ex)
            {
                RFLogger.LogError("No default printer installed", ex);
                return null;
            }
        }

        /// <summary>
        /// This property is not cached: every read opens a print queue.
        /// </summary>
        public static bool IsDefaultPrinterAvailable
        {
            get { return GetLocalSystemPrintCapabilities() != null; }
        }

        /// <summary>
        /// Returns the A4 entry from the available sizes, or null when the printer lists no A4.
        /// SingleOrDefault throws if A4 appears more than once.
        /// </summary>
        public static PageMediaSize DefaultPageSize
        {
            get
            {
                var pageSizes = GetAvailablePageSizes();
                if (pageSizes == null)
                {
                    return new PageMediaSize(PageMediaSizeName.ISOA4, 793.700787401575d, 1122.51968503937d);
                }
                return pageSizes.SingleOrDefault(p => p.PageMediaSizeName.HasValue && p.PageMediaSizeName.Value == PageMediaSizeName.ISOA4);
            }
        }

        /// <summary>
        /// Builds new objects on each call, so setting the Custom entry's CMValue never changes the
        /// list a later call returns. Custom keeps a zero Thickness until a lookup assigns it. None
        /// also uses zero, and lookups skip Custom when matching, so a zero margin maps to None.
        /// Moderate's values are in left, top, right, bottom order.
        /// </summary>
        public static IEnumerable<RFPageMargin> GetPageMargins()
        {
            return new List<RFPageMargin> { new RFPageMargin{Name= PageMarginName.None,CMValue=new System.Windows.Thickness(0)}, 
                new RFPageMargin { Name = PageMarginName.Normal, CMValue = new System.Windows.Thickness(2.54) }, 
                new RFPageMargin { Name = PageMarginName.Narrow, CMValue = new System.Windows.Thickness(1.27) }, 
                new RFPageMargin { Name = PageMarginName.Moderate, CMValue = new System.Windows.Thickness(1.91,2.54,1.91,2.54) }, 
                new RFPageMargin { Name = PageMarginName.Custom}};
        }

        public static PageOrientation DefaultPageOrientation
        {
            get 
            {
                return PageOrientation.Portrait;
            }
        }

        /// <summary>
        /// Returns a fresh Normal preset (2.54 cm on each side) on each read, not one shared with
        /// any list returned earlier.
        /// </summary>
        public static RFPageMargin DefaultPageMargin
        {
            get
            {
                return GetPageMargins().SingleOrDefault(m => m.Name == PageMarginName.Normal);
            }
        }

        /// <summary>
        /// Maps by numeric value: the PageMediaSizeName becomes its integer string, which is parsed
        /// as a PageSizeDisplayName, so the two enums must share numbers. Enum.Parse accepts a
        /// number that has no named member; ToString then gives digits, GetField finds nothing, and
        /// the method returns "Unknown". A named member without a DescriptionAttribute also yields
        /// "Unknown".
        /// </summary>
        public static string GetPageSizeDisplayName(PageMediaSizeName mediaSizeName)
        {
            int pageMediaSizeName = (int) mediaSizeName;
            var val = (PageSizeDisplayName) Enum.Parse(typeof(PageSizeDisplayName),pageMediaSizeName.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
            var fi = val.GetType().GetField(val.ToString());

            if (fi != null)
            {
                var attributes = fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true) as System.ComponentModel.DescriptionAttribute[];

                if (attributes != null && attributes.Length > 0)
                {
                    return attributes[0].Description;
                }
            }
            return PageSizeDisplayName.Unknown.ToString();
        }

        /// <summary>
        /// A null name yields "Unknown" without any parsing.
        /// </summary>
        public static string GetPageSizeDisplayName(PageMediaSizeName? mediaSizeName)
        {
            if (!mediaSizeName.HasValue)  return PageSizeDisplayName.Unknown.ToString();
            return GetPageSizeDisplayName(mediaSizeName.Value);
        }

        /// <summary>
        /// Returns the first available size with that name, or null if neither the printer nor the
        /// fallback list has it.
        /// </summary>
        public static PageMediaSize GetPageMediaSize(PageMediaSizeName mediaSizeName)
        {
            var pageSizes = GetAvailablePageSizes();
            if (pageSizes == null)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA4, 793.700787401575d, 1122.51968503937d);
            }
            return pageSizes.FirstOrDefault(p => p.PageMediaSizeName.HasValue && p.PageMediaSizeName.Value == mediaSizeName);
        }
    }
}
