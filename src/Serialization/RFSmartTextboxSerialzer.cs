/*
 * Takes RFSmartTextBox controls out of editing mode around serialization, both on the live control
 * before its XAML is written and on each control rebuilt from XML.
 */
using System.Xml.Linq;

using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    public class RFSmartTextboxSerialzer : RFComponentSerializer<RFSmartTextBox>
    {
        public override XElement Serialize(RFSmartTextBox component)
        {
            if(component != null && component.IsEditing)
            {
                // The live control stays out of editing mode afterwards; it is not switched back.
                component.IsEditing = false;
            }
            return base.Serialize(component);
        }

        public override RFSmartTextBox Deserialize(XElement serializedData)
        {
            var obj = base.Deserialize(serializedData);
            if(obj != null && obj.IsEditing)
            {
                obj.IsEditing = false;
            }
            return obj;
        }
    }
}
