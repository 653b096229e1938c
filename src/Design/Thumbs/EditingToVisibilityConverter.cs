/*
 * Turns a value into Visibility inversely: text that parses as true collapses the element, and
 * anything else, null included, shows it; only one-way binding works.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
{
    public class EditingToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Visibility.Visible;

            bool result;
            // TryParse leaves result false for text such as "1" or "yes", so those stay Visible.
            bool.TryParse(value.ToString(), out result);
            return result ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
