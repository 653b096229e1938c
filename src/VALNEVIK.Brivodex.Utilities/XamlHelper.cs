using System.Windows.Markup;

namespace VALNEVIK.Brivodex.Utilities
{
    /// <summary>
    /// Copies WPF objects through their XAML.
    /// </summary>
    public static class XamlHelper
    {
        /// <summary>
        /// A deep copy of the object, written to XAML and read back.
        /// </summary>
        public static T CloneXamlStuff<T>(this T source) where T : class
        {
            if (source == null)
            {
                return null;
            }

            return XamlReader.Parse(XamlWriter.Save(source)) as T;
        }
    }
}
