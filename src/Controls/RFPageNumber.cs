/*
 * Displays a page counter as text, either "Page X of N" or "Page X", from three dependency
 * properties. Any change to CurrentPage, TotalPages or PageNumberFormat rebuilds Text through one
 * shared callback, which keeps the text in step with the latest values.
 */
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFComponentSerializerProvider(typeof(RFPageNumberSerialzer))]
    public class RFPageNumber : RFTextBlock
    {
        public static DependencyProperty CurrentPageProperty;
        public static DependencyProperty TotalPagesProperty;
        public static DependencyProperty PageNumberFormatProperty;

        /// <summary>
        /// Registration happens in the static constructor, so the property fields exist before any
        /// instance assigns them.
        /// </summary>
        static RFPageNumber()
        {
            CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(int), typeof(RFPageNumber), new FrameworkPropertyMetadata(0, OnPageNumberPropertyChanged, OnCoercePageNumberProperty));
            TotalPagesProperty = DependencyProperty.Register("TotalPages", typeof(int), typeof(RFPageNumber), new FrameworkPropertyMetadata(0, OnPageNumberPropertyChanged, OnCoercePageNumberProperty));
            PageNumberFormatProperty = DependencyProperty.Register("PageNumberFormat", typeof(PageNumberFormat), typeof(RFPageNumber), new FrameworkPropertyMetadata(PageNumberFormat.Page1, OnPageNumberPropertyChanged, OnCoercePageNumberProperty));
        }

        /// <summary>
        /// These values differ from the registered defaults of 0 and Page1, so each assignment
        /// fires the change callback. After construction the text reads "Page 1 of 1".
        /// </summary>
        public RFPageNumber()
        {
            CurrentPage = 1;
            TotalPages = 1;
            PageNumberFormat = PageNumberFormat.Page1ofN;
        }

        private static void OnPageNumberPropertyChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs args)
        {
            if (args.Property == CurrentPageProperty || args.Property == TotalPagesProperty || args.Property == PageNumberFormatProperty)
            {
                var cntr = dObj as RFPageNumber;
                // With CurrentPage 3 and TotalPages 10, Page1ofN gives "Page 3 of 10", and any
                // other format gives "Page 3".
                if (cntr.PageNumberFormat == PageNumberFormat.Page1ofN)
                    cntr.Text = string.Format("Page {0} of {1}", cntr.CurrentPage, cntr.TotalPages);
                else
                    cntr.Text = string.Format("Page {0}", cntr.CurrentPage);
            }
        }

        /// <summary>
        /// Passes values through unchanged, so negative or out-of-range page numbers are shown as
        /// given.
        /// </summary>
        private static object OnCoercePageNumberProperty(DependencyObject dObj, object obj)
        {
            return obj;
        }

        public PageNumberFormat PageNumberFormat
        {
            get { return (PageNumberFormat)GetValue(PageNumberFormatProperty); }
            set { SetValue(PageNumberFormatProperty, value); }
        }

        public int TotalPages
        {
            get { return (int)GetValue(TotalPagesProperty); }
            set { SetValue(TotalPagesProperty, value); }
        }

        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }
    }
}
