using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Base;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    public partial class RFPrintToFitDialog : RFRibbonDialogWindow
    {
        /// <summary>
        /// The parameterless constructor passes a null command service to the base constructor.
        /// </summary>
        public RFPrintToFitDialog()
            : this(null)
        {
        }

        public RFPrintToFitDialog(IRFCommandService cmdService)
            : base(cmdService)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancel relies on IsCancel in the XAML, which closes the dialog with a false result; OK
        /// closes it with a true result. The option handler is empty.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void optPrintToFit_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
