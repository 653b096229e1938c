/*
 * Converts images between files, memory streams, base64 text and WPF BitmapImage objects, decoding
 * them with System.Drawing. A file is read into a MemoryStream in its own format, and that
 * stream's bytes can be turned into base64 text. Base64 text is decoded back through
 * ImageToBitmapImage, which re-encodes every image as JPEG and keeps the bytes in a MemoryStream
 * set as the bitmap's StreamSource. Most methods turn an RFException into a logged error and a
 * null or empty result.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    public static class ImageSourceUtility
    {
        public static MemoryStream GetStreamFromImageFile(string imageFilePath)
        {
            try
            {
                // Disposing the System.Drawing image at the end of the block releases the file;
                // the returned stream belongs to the caller.
                using (var imageObj = System.Drawing.Image.FromFile(imageFilePath))
                {
                    MemoryStream stream = new MemoryStream();
                    // RawFormat keeps the file's own encoding rather than converting it.
                    imageObj.Save(stream, imageObj.RawFormat);
                    return stream;
                }
            }
            catch (RFException rfEx)
            {
                RFLogger.LogError(rfEx);
                return null;
            }
        }

        public static string GetBase64SerializedImageData(MemoryStream imageStream)
        {
            try
            {
                // ToArray copies the full contents whatever the current Position, so a stream that
                // has just been written need not be rewound.
                return System.Convert.ToBase64String(imageStream.ToArray());
            }
            catch (RFException rfEx)
            {
                RFLogger.LogError(rfEx);
                return string.Empty;
            }
        }

        public static BitmapImage GetBitmapImageFromBase64SerializedData(string base64ImageData)
        {
            try
            {
                BitmapImage bitmapImage = null;

                using (MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(base64ImageData)))
                {
                    using (var imageObj = System.Drawing.Image.FromStream(ms))
                    {
                        // The result is re-encoded as JPEG, whatever format the decoded bytes
                        // held.
                        bitmapImage = ImageToBitmapImage(imageObj);
                    }
                }

                return bitmapImage;
            }
            catch (RFException rfEx)
            {
                RFLogger.LogError(rfEx);
                return null;
            }
        }

        public static BitmapImage GetBitmapImagefromFile(string imageFilePath)
        {
            using (var imageObj = System.Drawing.Image.FromFile(imageFilePath))
            {
                return ImageToBitmapImage(imageObj);
            }
        }

        public static BitmapImage ImageToBitmapImage(Image image)
        {
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                using (MemoryStream ms = new MemoryStream())
                {
                    image.Save(ms, ImageFormat.Jpeg);
                    bitmapImage.BeginInit();
                    // The bytes are copied into a second stream because ms is disposed when the
                    // using block ends; the copy stays alive as StreamSource, and
                    // RFImageSerializer later reads it back as a MemoryStream.
                    bitmapImage.StreamSource = new MemoryStream(ms.ToArray());
                    bitmapImage.EndInit();
                    ms.Close();
                }

                return bitmapImage;
            }
            catch (RFException rfEx)
            {
                RFLogger.LogError(rfEx);
                return null;
            }
        }

    }
}
