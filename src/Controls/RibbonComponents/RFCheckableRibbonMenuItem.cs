namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using global::Fluent;
    using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
    using VALNEVIK.Brivodex.RF.API.Core.Services;
    using System.Windows;
    using System.Windows.Media;
    
    /// <summary>
    /// Rf checkable ribbon menu item;
    /// </summary>
    public class RFCheckableRibbonMenuItem : ToggleButton
    {
        #region Static Properties & Methods.

        /// <summary>
        /// Depedencey property for icon.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon",
            typeof(ImageSource),
            typeof(RFCheckableRibbonMenuItem),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Dependency property for the size of the item.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
            "Size",
            typeof(CheckableRibbonMenuItemSize),
            typeof(RFCheckableRibbonMenuItem),
            new UIPropertyMetadata(CheckableRibbonMenuItemSize.Large));

        #endregion// End Static Properties & Methods.

        #region Properties.

        /// <summary>
        /// Backstage/Main menu item icon. only in it it used as icon and applies too he specified size
        /// In other places it behaves like toggle button
        /// </summary>
        public ImageSource Icon
        {
            // The template uses the icon and Size only in backstage and main menu; elsewhere the
            // item acts as a plain toggle button.
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }

            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Size associated with the main menu item
        /// </summary>
        public CheckableRibbonMenuItemSize Size
        {
            get
            {
                return (CheckableRibbonMenuItemSize)GetValue(SizeProperty);
            }

            set
            {
                SetValue(SizeProperty, value);
            }
        }

        #endregion// End Properties.
    }
}
