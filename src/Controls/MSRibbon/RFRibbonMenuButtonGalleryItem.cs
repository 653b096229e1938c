using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Windows.Controls.Ribbon;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    /// <summary>
    /// An item of RFRibbonMenuButtonGallery: shows its Icon and hands its Parameter to the
    /// gallery's command when it is picked. Its key tip is the KeyTip of RibbonGalleryItem.
    /// </summary>
    public class RFRibbonMenuButtonGalleryItem : RibbonGalleryItem
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon",
            typeof(ImageSource),
            typeof(RFRibbonMenuButtonGalleryItem),
            new UIPropertyMetadata(null, OnIconChanged)
        );

        /// <summary>
        /// The value that RFRibbonMenuButtonGallery passes to its command when this item is picked.
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// The image shown as the item's content, at its own size; null shows nothing.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        private static void OnIconChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var item = dependencyObject as RFRibbonMenuButtonGalleryItem;
            if (item == null)
            {
                return;
            }

            var icon = args.NewValue as ImageSource;
            item.Content = icon == null ? null : new Image { Source = icon, Stretch = Stretch.None };
        }
    }
}
