using System;
using System.Windows.Media.Imaging;

namespace VALNEVIK.Brivodex.RF.Resources.Utilities
{
    /// <summary>
    /// Loads the images of the Brivodex.RF.Resources assembly.
    /// </summary>
    public class ImageUtil
    {
        private const string ResourceAssemblyUri = "pack://application:,,,/Brivodex.RF.Resources;component/";

        private static readonly ImageUtil instance = new ImageUtil();

        public static ImageUtil Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The image at the path inside the resource assembly, e.g. "Images/error16.png".
        /// </summary>
        public BitmapImage GetImage(string relativePath)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(ResourceAssemblyUri + relativePath.TrimStart('/'), UriKind.Absolute);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
