/*
 * A ribbon gallery item carrying a Group text, empty by default, that reports the colour of the
 * swatch it shows. RFColorFactory.GetColorMenuItems fills the group and places a Border swatch in
 * Content.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls.Ribbon;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class ColorGalleryItem : RibbonGalleryItem
    {
        public static readonly DependencyProperty GroupProperty = DependencyProperty.Register(
                "Group",
                typeof(string),
                typeof(ColorGalleryItem),
                new UIPropertyMetadata(string.Empty)
        );

        public string Group
        {
            get
            {
                return (string)GetValue(GroupProperty);
            }
            set
            {
                SetValue(GroupProperty, value);
            }
        }

        /// <summary>
        /// When Content is a Border, the text comes from the border's Background brush, so the item
        /// describes itself by its colour. Any other content falls back to the base text.
        /// </summary>
        public override string ToString()
        {
            var border = Content as Border;
            if (border == null)
            {
                return base.ToString();
            }
            return border.Background.ToString();
        }
    }
}
