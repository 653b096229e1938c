using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VALNEVIK.Brivodex.Utilities
{
    /// <summary>
    /// Extensions of <see cref="Type"/>.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// A pack URI to a resource of the type's own assembly, e.g. "Styles/X.xaml".
        /// </summary>
        public static Uri GetUri(this Type type, string relativePath)
        {
            var assemblyName = type.Assembly.GetName().Name;
            return new Uri(string.Format("pack://application:,,,/{0};component/{1}", assemblyName, relativePath.TrimStart('/')), UriKind.Absolute);
        }

        /// <summary>
        /// The public instance properties of the type that carry the attribute, with the attribute.
        /// </summary>
        public static Dictionary<PropertyInfo, A> GetPropertiesWithSpecificAttribute<A>(this Type type) where A : Attribute
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(property => new { property, attribute = property.GetCustomAttributes(typeof(A), true).OfType<A>().FirstOrDefault() })
                .Where(pair => pair.attribute != null)
                .ToDictionary(pair => pair.property, pair => pair.attribute);
        }
    }
}
