using System;
using System.Windows.Data;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    /// <summary>
    /// One-way converter that displays a size value in centimetres; editing back is not supported
    /// and yields null.
    /// </summary>
    public class DoubleFormatConverter : IValueConverter
    {
        /// <summary>
        /// Converts a size value to centimetres.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or empty input shows as zero centimetres instead of failing.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return 0d;
            }
            // Parses the value's text with the current culture, so non-numeric text throws a
            // FormatException.
            return double.Parse(value.ToString()).ToCm();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
