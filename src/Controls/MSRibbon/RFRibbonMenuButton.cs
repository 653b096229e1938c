/*
 * Gives a ribbon menu button the same enabled-state link: once loaded, its IsEnabled is bound to
 * that of the first RibbonGallery in its items.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Microsoft.Windows.Controls.Ribbon;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class RFRibbonMenuButton : RibbonMenuButton
    {
        private bool _hasBound;

        public RFRibbonMenuButton()
        {
            Loaded += OnRibbonButtonLoaded;
        }

        private void OnRibbonButtonLoaded(object sender, RoutedEventArgs e)
        {
            // The flag is set only after a successful bind, so loads that find no gallery retry
            // and loads after the bind skip.
            if (_hasBound)
            {
                return;
            }

            if (Items == null)
            {
                return;
            }

            var gallery = Items.OfType<RibbonGallery>().FirstOrDefault();

            if (gallery == null)
            {
                return;
            }

            SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = gallery });
            _hasBound = true;
        }
    }
}
