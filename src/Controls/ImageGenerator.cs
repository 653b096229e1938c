/*
 * Builds WPF bitmap images from pack URIs that point into the Images folder of the
 * Brivodex.RF.Resources assembly. One helper is a string extension method that takes any file
 * name. The other maps a form control print option to its fixed marker image.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALNEVIK.Brivodex.RF.API.Core.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public static class RFImageSourceUtils
    {
        
        /// <summary>
        /// The name is appended as given, so it must carry the file extension and any subfolder
        /// beneath Images.
        /// </summary>
        public static ImageSource GetImageSource(this string imageFileNameInRFResources)
        {
            BitmapImage image = new BitmapImage();
            // UriSource can only be assigned between BeginInit and EndInit; a BitmapImage rejects
            // property changes once initialisation has ended.
            image.BeginInit();

            image.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/Images/" + imageFileNameInRFResources, UriKind.RelativeOrAbsolute);

            image.EndInit();
            return image;
        }
    }

    /// <summary>
    /// Image lookup for the form control print options.
    /// </summary>
    public static class FormControlUtil
    {
        /// <summary>
        /// EveryPage, FirstPage, LastPage and Exclude each pick their own file, and any other value
        /// returns null.
        /// </summary>
        public static ImageSource GetImage( FormControlPrintOption printOption)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();

            // None has no marker (no control draws one for it), so it gives null rather than an
            // image with no source.
            switch (printOption)
            {
                case FormControlPrintOption.EveryPage:
                    image.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/Images/Hux16_FieldsEveryPage.png", UriKind.RelativeOrAbsolute);
                    break;

                case FormControlPrintOption.FirstPage:
                    image.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/Images/Hux16_FieldsFirstPage.png", UriKind.RelativeOrAbsolute);
                    break;

                case FormControlPrintOption.LastPage:
                    image.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/Images/Hux16_FieldsLastPage.png", UriKind.RelativeOrAbsolute);
                    break;

                case FormControlPrintOption.Exclude:
                    image.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/Images/Hux16_FieldsExclude.png", UriKind.RelativeOrAbsolute);
                    break;

                default:
                    return null;
            }



            image.EndInit();
            return image;
        }
    }
}
