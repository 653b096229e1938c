// Stand-in for RibbonControlsLibrary: RibbonItemImageSourceConverter picks the image of a
// ribbon item's tooltip from its two images: the small one, or the large one when there is no
// small one.
namespace Microsoft.Windows.Controls.Ribbon
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Multi-value converter whose values are a ribbon item's SmallImageSource and
    /// LargeImageSource, in that order. Returns the first that is an image, or null.
    /// </summary>
    public class RibbonItemImageSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values == null ? null : values.OfType<ImageSource>().FirstOrDefault();
        }

        /// <summary>
        /// The tooltip image is only read from the item, never written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
