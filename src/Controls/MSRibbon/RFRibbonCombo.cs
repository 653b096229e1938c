/*
 * A ribbon combo box whose enabled state follows the first RibbonGallery among its items. The
 * binding is made on the first Loaded event that finds such a gallery.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Microsoft.Windows.Controls.Ribbon;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class RFRibbonCombo : RibbonComboBox
    {
        private bool _hasBound;

        public RFRibbonCombo()
        {
            Loaded += OnComboBoxLoaded;
        }

        private void OnComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control re-enters the visual tree, and the flag
            // keeps the binding from being made twice. A load that finds no gallery leaves the
            // flag false, so a later load tries again.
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
