/*
 * Serializes RFDateTextBlock controls through the inherited XAML round trip without changes.
 */
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    public class RFDateTextBlockSerializer : RFComponentSerializer<RFDateTextBlock>
    {
    }
}
