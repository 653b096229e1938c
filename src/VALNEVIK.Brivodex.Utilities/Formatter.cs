using System.Globalization;

namespace VALNEVIK.Brivodex.Utilities
{
    /// <summary>
    /// Date and number formats of the current culture.
    /// </summary>
    public class Formatter
    {
        private static readonly Formatter instance = new Formatter();

        public static Formatter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The current culture's short date and short time patterns, e.g. "dd/MM/yyyy HH:mm".
        /// </summary>
        public string ShortDateTimePattern
        {
            get
            {
                var format = CultureInfo.CurrentCulture.DateTimeFormat;
                return format.ShortDatePattern + " " + format.ShortTimePattern;
            }
        }
    }
}
