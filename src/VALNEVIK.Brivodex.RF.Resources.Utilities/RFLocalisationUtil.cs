using System;
using System.Globalization;
using System.Resources;

namespace VALNEVIK.Brivodex.RF.Resources.Utilities
{
    /// <summary>
    /// The localised display texts of enum values, read from RFLocalisationUtil.resx for the
    /// current UI culture under the key "EnumTypeName_ValueName", e.g. "PageMarginName_Normal".
    /// </summary>
    public static class RFLocalisationUtil
    {
        /// <summary>
        /// The table is embedded under the library's root namespace followed by its folder.
        /// </summary>
        private static readonly ResourceManager resourceManager =
            new ResourceManager("VALNEVIK.Brivodex.RF.Core.Presentation.VALNEVIK.Brivodex.RF.Resources.Utilities.RFLocalisationUtil", typeof(RFLocalisationUtil).Assembly);

        /// <summary>
        /// The text for the value, or null when the table has none.
        /// </summary>
        public static string GetRFLocalisedText(Enum value)
        {
            if (value == null)
            {
                return null;
            }

            return resourceManager.GetString(string.Format("{0}_{1}", value.GetType().Name, value), CultureInfo.CurrentUICulture);
        }
    }
}
