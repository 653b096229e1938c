using System.Globalization;
using System.Resources;

namespace VALNEVIK.Brivodex.RF.Resources.Languages
{
    /// <summary>
    /// The library's user interface texts, read from RFStrings.resx (embedded under the root
    /// namespace and its folder) for the current UI culture.
    /// </summary>
    public static class RFStrings
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("VALNEVIK.Brivodex.RF.Core.Presentation.VALNEVIK.Brivodex.RF.Resources.Languages.RFStrings", typeof(RFStrings).Assembly);

        public static string Error
        {
            get { return GetString("Error"); }
        }

        public static string Warning
        {
            get { return GetString("Warning"); }
        }

        public static string Information
        {
            get { return GetString("Information"); }
        }

        private static string GetString(string name)
        {
            return resourceManager.GetString(name, CultureInfo.CurrentUICulture);
        }
    }
}
