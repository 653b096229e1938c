/*
 * A ribbon gallery that, when an RFRibbonMenuButtonGalleryItem is selected, makes the item's
 * Parameter its CommandParameter before the base selection handling runs.
 */
using System.Windows;
using Microsoft.Windows.Controls.Ribbon;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class RFRibbonMenuButtonGallery : RibbonGallery
    {
        protected override void OnSelectionChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            var selectedItem = e.NewValue as RFRibbonMenuButtonGalleryItem;
            // Any other new value, including null from a cleared selection, returns without
            // calling the base handler.
            if (selectedItem == null)
            {
                return;
            }

            CommandParameter = selectedItem.Parameter;

            base.OnSelectionChanged(e);
        }
    }
}
