using System.Xml.Linq;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Serialization
{
    /// <summary>
    /// Writes a control to the layout file and reads it back.
    /// </summary>
    public interface IRFCustomSerializer
    {
        XElement Serialize(IRFControl control);

        IRFControl Deserialize(XElement serializedData);
    }
}
