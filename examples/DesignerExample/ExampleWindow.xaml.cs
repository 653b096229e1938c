using System.Windows;
using Microsoft.Win32;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;

namespace DesignerExample
{
    /// <summary>
    /// The designer window: a row of buttons bound to the ribbon view model's commands, and the
    /// workspace's view below them.
    /// </summary>
    public partial class ExampleWindow
    {
        private const string LayoutFilter = "Layouts (*.xml)|*.xml|All files (*.*)|*.*";

        public ExampleWindow()
        {
            InitializeComponent();
        }

        protected override RFRibbonWindowViewModel CreateViewModel(IRFWorkspaceViewModel workspace)
        {
            return new ExampleRibbonWindowViewModel(this, workspace);
        }

        protected override void LoadWorkspace(IRFWorkspaceViewModel workspace)
        {
            viewHost.Content = workspace.View;
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = LayoutFilter, DefaultExt = ".xml", InitialDirectory = RFApplicationService.LocalMachineCustomFormsPath };
            if (dialog.ShowDialog(this) == true)
            {
                ((ExampleWorkspace)WorkspaceViewModel).Save(dialog.FileName);
            }
        }

        private void OnLoadClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = LayoutFilter, InitialDirectory = RFApplicationService.LocalMachineCustomFormsPath };
            if (dialog.ShowDialog(this) == true)
            {
                // A file that does not load (another workspace's, or unreadable) throws after the log.
                try
                {
                    ((ExampleWorkspace)WorkspaceViewModel).Load(dialog.FileName);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Title);
                }
            }
        }

        private void OnPreviewClick(object sender, RoutedEventArgs e)
        {
            // The preview builds the pages again when it is shown; the window lets go of it on close.
            var window = new Window { Title = "Preview", Owner = this, Content = WorkspaceViewModel.PrintView };
            window.ShowDialog();
            window.Content = null;
        }

        private void OnPrintToFitClick(object sender, RoutedEventArgs e)
        {
            new RFPrintToFitDialog(WorkspaceViewModel.GetService(typeof(IRFCommandService)) as IRFCommandService) { Owner = this }.ShowDialog();
        }

        private void OnViewModeClick(object sender, RoutedEventArgs e)
        {
            ((ExampleWorkspace)WorkspaceViewModel).SetViewMode(chkViewMode.IsChecked == true ? ViewMode.View : ViewMode.Design);
        }

        private void OnUndoClick(object sender, RoutedEventArgs e)
        {
            WorkspaceViewModel.UndoMgr.Undo();
        }
    }

    /// <summary>
    /// The ribbon view model of the designer window, with the library's commands as they are.
    /// </summary>
    public class ExampleRibbonWindowViewModel : RFRibbonWindowViewModel
    {
        public ExampleRibbonWindowViewModel(IRFApplicationWindow window, IRFWorkspaceViewModel workspace)
            : base(window, workspace, false)
        {
        }
    }
}
