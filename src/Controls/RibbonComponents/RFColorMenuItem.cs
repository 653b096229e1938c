namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using System.Windows;
    using System.Windows.Controls;

    using VALNEVIK.Brivodex.RF.Resources.Utilities;

    /// <summary>
    /// Interaction logic for ColorMenuItem.xaml
    /// </summary>
    public partial class RFColorMenuItem : MenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RFColorMenuItem"/> class.
        /// </summary>
        public RFColorMenuItem()
        {
            // Loads the XAML markup for this item; nothing else is set up here.
            this.InitializeComponent();
        }
    }
}
