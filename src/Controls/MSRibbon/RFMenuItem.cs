/*
 * A menu item that acts as if clicked when its ribbon key tip is used, so key-tip access raises
 * Click just as a mouse click does.
 */
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class RFMenuItem : MenuItem
    {
        public RFMenuItem()
        {
            KeyTipService.AddKeyTipAccessedHandler(this, OnKeyTipAccessed);
        }

        private void OnKeyTipAccessed(object sender, KeyTipAccessedEventArgs args)
        {
            OnClick();
        }
    }
}
