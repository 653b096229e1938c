/*
 * Makes menu items behave like radio options. When one RFRibbonMenuItem is checked, every other
 * RFRibbonMenuItem in the same parent ItemsControl is unchecked, and items of other types are left
 * alone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    /// <summary>
    /// Interaction logic for RFRibbonMenuItem.xaml
    /// </summary>
    public partial class RFRibbonMenuItem : MenuItem
    {
        public RFRibbonMenuItem()
        {
            InitializeComponent();
           this.Checked += RFRibbonMenuItem_Checked;
        }

        void RFRibbonMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            var parent = this.Parent as ItemsControl;

            if (parent != null)
            {
                parent.Items.OfType<RFRibbonMenuItem>().Where(item=> item != this).ToList().ForEach(i => i.IsChecked = false);
            }
        }
    }
}
