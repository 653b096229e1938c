/*
 * Links control classes to serializers and converts controls to and from XML. A control class
 * carries RFComponentSerializerProviderAttribute naming a type that implements
 * IRFCustomSerializer; the utility finds that attribute, and its Serializer property builds a new
 * serializer instance on every read. RFComponentSerializer<T> writes an RFControlDef element
 * holding a Type attribute and the control's XAML as text, and reads it back through
 * RFLayoutMarkup.Parse.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RFComponentSerializerProviderAttribute : Attribute
    {
        public RFComponentSerializerProviderAttribute(Type serializerType)
        {
            // A type that does not implement IRFCustomSerializer is rejected when the attribute is
            // constructed, so SerializerType never holds such a type.
            if(serializerType.GetInterfaces().Contains(typeof(IRFCustomSerializer)))
            {
                this.SerializerType = serializerType;
            }            
            else
            {
                throw new RFException("The Serializer must implement IRFCustomSerializer.");
            }
        }

        public Type SerializerType { get; private set; }

        public IRFCustomSerializer Serializer
        {
            get
            {
                if(SerializerType != null)
                {
                    // Activator needs a public parameterless constructor; each read returns a
                    // fresh instance, so no serializer state is shared between uses.
                    return Activator.CreateInstance(this.SerializerType) as IRFCustomSerializer;
                }

                return null;
            }
        }
    }

    public static class RFComponentSerializerProviderAttributeUtility
    {
        public static RFComponentSerializerProviderAttribute GetAttribute(IRFControl control)
        {
            // Null and controls that are not UIElements yield null without any reflection.
            if(control != null && control is System.Windows.UIElement)
            {
                // Passing true also searches attributes declared on base classes; the exact-type
                // comparison ignores subclasses of the attribute, and the first match wins.
                return control.GetType().GetCustomAttributes(true).FirstOrDefault(a => a.GetType() == typeof(RFComponentSerializerProviderAttribute)) as RFComponentSerializerProviderAttribute;                
            }
            else
            {
                return null;
            }            
        }

        public static RFComponentSerializerProviderAttribute GetAttribute(Type controlType)
        {
            return controlType.GetCustomAttributes(true).FirstOrDefault(a => a.GetType() == typeof(RFComponentSerializerProviderAttribute)) as RFComponentSerializerProviderAttribute;
        }
    }

    public abstract class RFComponentSerializer<T> : IRFCustomSerializer where T : System.Windows.UIElement, IRFControl
    {
        public virtual XElement Serialize(T component)
        {
            try
            {
                XElement rfControlDef = new XElement("RFControlDef");
                // The Type attribute names T, not the runtime type of the component, so a subclass
                // instance is recorded as T.
                var type = typeof(T).AssemblyQualifiedName;
                if (type != null)
                {
                    var xAttribute = new XAttribute("Type", type);
                    rfControlDef.Add(xAttribute);
                }
                // Setting Value stores the XAML as escaped text inside the element rather than as
                // child XML.
                rfControlDef.Value = SaveMarkup(component);
                return rfControlDef;
            }
            catch (Exception ex)
            {
                RFLogger.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// The control's markup, without the context menu that the design surface gives it.
        /// </summary>
        protected static string SaveMarkup(System.Windows.UIElement component)
        {
            // The current menu is read first so it can be put back after XamlWriter has run
            // without it.
            var contextMenu = component.GetValue(System.Windows.FrameworkElement.ContextMenuProperty);
            component.ClearValue(System.Windows.FrameworkElement.ContextMenuProperty);
            string markup = System.Windows.Markup.XamlWriter.Save(component);
            if (contextMenu != null) component.SetValue(System.Windows.FrameworkElement.ContextMenuProperty, contextMenu);
            return markup;
        }

        public virtual T Deserialize(XElement serializedData)
        {
            try
            {
                if(serializedData != null)
                {
                    // A parsed object that is not a T becomes null through the as cast.
                    return RFLayoutMarkup.Parse(serializedData.Value) as T;                    
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                RFLogger.LogError(ex);
                return null;
            }
        }

        public XElement Serialize(IRFControl component)
        {
            // A component that is not a T arrives as null; with the base implementation,
            // SaveMarkup then fails, the error is logged and null is returned.
            return this.Serialize(component as T);
        }

        IRFControl IRFCustomSerializer.Deserialize(XElement serializedData)
        {
            return this.Deserialize(serializedData);
        }
    }
}
