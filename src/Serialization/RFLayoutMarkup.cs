using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Xaml;
using System.Xml;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    /// <summary>
    /// Reads back the markup that XamlWriter wrote for a layout (controls, page props, watermark).
    /// Every node is checked before any object is created: only WPF's, System.Xaml's and this
    /// library's types (and their subclasses, and plain values) are made, and data providers,
    /// x:Arguments, x:FactoryMethod, x:Code and content loaded from another address are refused.
    /// </summary>
    public static class RFLayoutMarkup
    {
        private static readonly Assembly[] LayoutAssemblies =
        {
            typeof(FrameworkElement).Assembly, typeof(UIElement).Assembly, typeof(DependencyObject).Assembly,
            typeof(XamlType).Assembly, typeof(RFLayoutMarkup).Assembly
        };

        public static object Parse(string markup)
        {
            using (var reader = new XamlXmlReader(XmlReader.Create(new StringReader(markup)), System.Windows.Markup.XamlReader.GetWpfSchemaContext()))
            {
                var nodes = new XamlNodeList(reader.SchemaContext);
                while (reader.Read())
                {
                    if ((reader.NodeType == XamlNodeType.StartObject && !IsLayoutType(reader.Type.UnderlyingType))
                        || (reader.NodeType == XamlNodeType.StartMember && !IsLayoutMember(reader.Member)))
                        throw new System.Windows.Markup.XamlParseException("A layout cannot hold " + (reader.Type ?? (object)reader.Member));
                    nodes.Writer.WriteNode(reader);
                }
                nodes.Writer.Close();
                return System.Windows.Markup.XamlReader.Load(nodes.GetReader());
            }
        }

        private static bool IsLayoutType(Type type)
        {
            if (type == null || typeof(DataSourceProvider).IsAssignableFrom(type)) return false;
            if (type == typeof(string) || type.IsEnum || (type.IsValueType && type.Assembly == typeof(object).Assembly)
                || typeof(IRFControl).IsAssignableFrom(type) || Array.IndexOf(LayoutAssemblies, type.Assembly) >= 0) return true;
            for (; type != null; type = type.BaseType)
                if (type.Assembly == typeof(RFLayoutMarkup).Assembly) return true;
            return false;
        }

        private static bool IsLayoutMember(XamlMember member)
        {
            if (member == XamlLanguage.Arguments || member == XamlLanguage.FactoryMethod || member == XamlLanguage.Code) return false;
            // A Source address (a resource dictionary's, a frame's) loads markup that is not checked here.
            if (member.Name == "Source" && member.Type != null && member.Type.UnderlyingType == typeof(Uri)) return false;
            return member.IsDirective || !member.IsAttachable || IsLayoutType(member.DeclaringType.UnderlyingType);
        }
    }
}
