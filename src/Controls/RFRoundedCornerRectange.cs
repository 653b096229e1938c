/*
 * A rectangle preset: the base constructor's defaults run first, then the corner radius becomes
 * 10. It uses the same serializer as RFRectangle.
 */
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFComponentSerializerProvider(typeof(RFRectangleSerializer))]
    public class RFRoundedCornerRectange:RFRectangle
    {
        public RFRoundedCornerRectange()
        {
            Fill = null;
            CornerRadius = 10;
        }
    }
}
