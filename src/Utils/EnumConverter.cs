/*
 * Turns an enum value into display text, optionally wrapped by a format string. The text is a
 * localised string when RFLocalisationUtil supplies one and the enum member's name otherwise. The
 * static method does the work, and the binding Convert forwards to it, using the parameter as a
 * format only when it is a string.
 */
using System;
using System.ComponentModel;
using VALNEVIK.Brivodex.RF.Resources.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    public class EnumConverter : IBaseConverter
    {
        public API.Data.DataTypes DataType
        {
            get { return API.Data.DataTypes.Enum; }
        }

        public static string Convert(object value, string parameter = null)
        {                       
            // Null and non-enum inputs both yield null.
            var item = value as Enum;
            if (item == null)
            {
                return null;
            }

            var text = RFLocalisationUtil.GetRFLocalisedText(item);
            if (string.IsNullOrEmpty(text))
            {
                // Enum.ToString gives the member name, or the number for a value that matches no
                // member.
                text = value.ToString();
            }

            if (string.IsNullOrEmpty(parameter))
            {
                return text;
            }

            // Example: format "Mode: {0}" with text Open yields "Mode: Open"; a format without {0}
            // yields the format unchanged.
            return string.Format(parameter, text);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value, (parameter as string));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
