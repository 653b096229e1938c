using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Base;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;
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
        /// Cancel relies on IsCancel in the XAML, which closes the dialog with a false result and
        /// changes nothing. OK sets the printing scale of the workspace that the command service
        /// holds from the checked option, rebuilds its preview and closes with a true result.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            var designService = CommandSrv as RFDesignService;
            IRFWorkspaceViewModel workspace = designService != null ? designService.WorkSpaceViewModel : null;
            if (workspace is RFWorkspaceViewModelBase && (optAdjustToPct.IsChecked == true || optFitToPages.IsChecked == true))
            {
                ((RFWorkspaceViewModelBase)workspace).PrintingScalePercentage = optAdjustToPct.IsChecked == true
                    ? (int)spPercentAmount.CurrentValue
                    : RFViewPrintPreviewGenerator.GetFitToPagesPercentage((RFViewBase)workspace.View, (int)spPageCountWidth.CurrentValue, (int)spPageCountHeight.CurrentValue);
                workspace.ShowPreview();
            }
            DialogResult = true;
        }

        /// <summary>
        /// Only the checked option's spinners can be changed.
        /// </summary>
        private void optPrintToFit_Checked(object sender, RoutedEventArgs e)
        {
            spPercentAmount.IsEnabled = sender == optAdjustToPct;
            spPageCountWidth.IsEnabled = spPageCountHeight.IsEnabled = sender == optFitToPages;
        }
    }
}
