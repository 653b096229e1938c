/*
 * Serializes RFImage controls so that in-memory bitmaps survive the round trip. When the image
 * source is a BitmapImage backed by a stream, its bytes go into an ImageData element as base64,
 * and the XAML in ImageComponent is written with the source removed. Otherwise the XAML alone
 * carries the source. Deserialize parses the XAML and, when ImageData is present, rebuilds the
 * bitmap from it.
 */
using System.Xml.Linq;

using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    public class RFImageSerializer : RFComponentSerializer<RFImage>
    {
        private const string IMAGE_COMPONENT_NODE = "ImageComponent";
        private const string IMAGE_DATA_NODE = "ImageData";

        public override XElement Serialize(RFImage component)
        {
            XElement rfControlDef = new XElement("RFControlDef");
            var assemblyQualifiedName = typeof(RFImage).AssemblyQualifiedName;
            if (assemblyQualifiedName != null)
            {
                var xAttribute = new XAttribute("Type", assemblyQualifiedName);
                rfControlDef.Add(xAttribute);
            }

            XElement imageComponent = new XElement(IMAGE_COMPONENT_NODE);

            // Only a BitmapImage with a StreamSource qualifies, such as one built by
            // ImageSourceUtility.ImageToBitmapImage, whose StreamSource is a MemoryStream.
            if (component.Source is System.Windows.Media.Imaging.BitmapImage && (component.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource != null)
            {
                string base64ImageData = ImageSourceUtility.GetBase64SerializedImageData((component.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource as System.IO.MemoryStream);
                XElement imageData = new XElement(IMAGE_DATA_NODE) { Value = base64ImageData };
                rfControlDef.Add(imageData);

                var innerSource = component.Source;
                // Source is cleared only while the markup is written, so the stream-backed bitmap
                // stays out of the XAML; it is then restored on the live control.
                component.Source = null;
                string imageMarkup = SaveMarkup(component);
                component.Source = innerSource;

                imageComponent.Value = imageMarkup;
            }
            else
            {
                // Any other source (a URI bitmap or frame), or none, is kept in the control's markup.
                string imageMarkup = SaveMarkup(component);
                imageComponent.Value = imageMarkup;
            }

            rfControlDef.Add(imageComponent);

            return rfControlDef;
        }

        public override RFImage Deserialize(XElement serializedData)
        {
            if (serializedData != null)
            {
                XElement imageComponent = serializedData.Element(IMAGE_COMPONENT_NODE);
                // Files written before every image got its markup may hold an empty image node.
                if (imageComponent != null && !string.IsNullOrEmpty(imageComponent.Value))
                {
                    var deserializedObject = RFLayoutMarkup.Parse(imageComponent.Value);
                    RFImage rfImage = deserializedObject as RFImage;
                    if (rfImage != null)
                    {
                        // ImageData is optional; without it the image keeps whatever source the
                        // parsed XAML gave it.
                        XElement image = serializedData.Element(IMAGE_DATA_NODE);
                        if (image != null)
                        {
                            System.Windows.Media.Imaging.BitmapImage bitmapImage = ImageSourceUtility.GetBitmapImageFromBase64SerializedData(image.Value);
                            rfImage.Source = bitmapImage;
                        }

                        return rfImage;
                    }
                }

            }
            // Null results from missing input, a missing or empty image node, or markup that does
            // not parse to an RFImage.
            return null;
        }
    }
}
