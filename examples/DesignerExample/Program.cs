using System;
using System.IO;
using System.Threading;
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Models;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;

namespace DesignerExample
{
    /// <summary>
    /// Starts the designer: registers the UI thread and the layout paths with the library, creates
    /// (or loads) the workspace, puts it in design mode and shows it in the window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application();

            RFApplicationService.SetMainUIThread(Thread.CurrentThread);
            string layoutsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DesignerExample", "Layouts");
            Directory.CreateDirectory(layoutsPath);
            RFApplicationService.LocalMachineAllUsersApplicationDataPath = layoutsPath;
            RFApplicationService.LocalMachineFormsPath = layoutsPath;
            RFApplicationService.LocalMachineCustomFormsPath = layoutsPath;

            IRFWorkspaceViewModel workspace;
            if (args.Length > 0)
            {
                // The layout file names its workspace type, which the loader creates, binds and
                // fills with the saved view.
                var loader = new RFWorkspaceLoader(null);
                loader.Load(args[0]);
                workspace = loader.WorkspaceViewModel;
            }
            else
            {
                workspace = new ExampleWorkspace(null, new RFDataParameterCollection());
                workspace.Bind();
            }

            var designWorkspace = (ExampleWorkspace)workspace;
            designWorkspace.SetViewMode(ViewMode.Design);

            var window = new ExampleWindow();
            window.Show(designWorkspace);
            application.Run(window);
        }
    }
}
