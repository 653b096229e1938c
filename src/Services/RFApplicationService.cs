using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;
using VALNEVIK.Brivodex.UI.API.Base;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Services
{
    /// <summary>
    /// A process-wide registry of designer windows, together with the paths and UI thread details
    /// shared across the application.
    /// </summary>
    public static class RFApplicationService
    {
        private static readonly List<IRFApplicationWindow> RegisteredWindows = new List<IRFApplicationWindow>();               
        private static IUIViewPresenter _uiViewPresenter;


        public static void RegisterWindow( IRFApplicationWindow window )
        {
            // Duplicate registration is ignored, so the list holds each window once.
            if ( !RegisteredWindows.Contains( window ) ) RegisteredWindows.Add( window );
        }

        public static void UnRegisterWindow( IRFApplicationWindow window )
        {
            RegisteredWindows.Remove( window );
        }

        public static IEnumerable<IRFApplicationWindow> ApplicationWindows
        {
            // Only registered windows that are WPF Window instances are exposed.
            get { return RegisteredWindows.Where( w => ( w as Window ) != null ); }
        }

        public static IRFApplicationWindow ActiveAppWindow
        {
            get
            {
                // SingleOrDefault throws if more than one registered window reports IsActive at
                // the same time.
                return ApplicationWindows != null ?
                    ApplicationWindows.SingleOrDefault(w => w.IsActive) : null;
            }
        }

        public static S GetRFService<S>() where S : class , IRFService
        {
            // Resolves the service from the active window's workspace, so it returns null when no
            // window is active.
            return ActiveAppWindow != null && ActiveAppWindow.WorkspaceViewModel != null ? ActiveAppWindow.WorkspaceViewModel.GetService( typeof(S) ) as S : null;
        }

        public static IRFCommandService GetCommandService( IRFApplicationWindow ownerWindow )
        {
            // ownerWindow must not be null, because it is dereferenced before any check.
            if ( ownerWindow.WorkspaceViewModel != null )
               return ownerWindow.WorkspaceViewModel.GetService( typeof( IRFCommandService ) ) as IRFCommandService;
            return null;
        }

        public static IRFCommandService CommandService
        {
            get { return GetRFService<IRFCommandService>(); }
        }

        public static IRFComponentSelectionService SelectionService
        {
            get { return GetRFService<IRFComponentSelectionService>(); }
        }

        /// <summary>
        /// Gets or sets the path to hold the form or report layouts shipped by the vendor/apps.
        /// </summary>
        public static string LocalMachineAllUsersApplicationDataPath { get; set; }
        /// <summary>
        /// Gets or sets the path to hold the report layouts shipped by the vendor/apps.
        /// </summary>
        public static string LocalMachineReportsDataPath { get; set; }
        /// <summary>
        /// Gets or sets the path to hold the custom report layouts defined by the client.
        /// </summary>
        public static string LocalMachineCustomReportsPath { get; set; }
        /// <summary>
        /// Gets or sets the path to hold the spreadsheet layouts shipped by the vendor/apps.
        /// </summary>
        public static string LocalMachineSpreadsheetsPath { get; set; }
        /// <summary>
        /// Gets or sets the path to hold the form layouts shipped by the vendor/apps.
        /// </summary>
        public static string LocalMachineFormsPath { get; set; }        
        /// <summary>
        /// Gets or sets the path to hold the custom form layouts defined by the client.
        /// </summary>
        public static string LocalMachineCustomFormsPath { get; set; }
        /// <summary>
        /// Sets the main ui thread reference from the bootstrap class
        /// </summary>
        /// <param name="mainUiThread"></param>
        public static void SetMainUIThread( Thread mainUiThread )
        {
            // A null thread is ignored and the earlier values are kept.
            if ( mainUiThread == null )
                return;
               
            MainUIThread = mainUiThread;
            // This captures the dispatcher of the calling thread, so it must be called on the UI
            // thread itself.
            MainUIDispatcher = Dispatcher.CurrentDispatcher;
        }
        public static Thread MainUIThread { get; private set; }
        public static Dispatcher MainUIDispatcher { get; private set; }

        /// <summary>
        /// Releases resources for the windows/uicontrols which may get created in configuraiton threads.
        /// </summary>
        public static void ReleaseResourcesForPreviousSecondaryThread()
        {
            foreach ( var window in ApplicationWindows.OfType<Window>() )
            {
                if ( window != null )
                {
                    Dispatcher windowDispatcher = window.Dispatcher;
                    if ( windowDispatcher != null )
                        windowDispatcher.Invoke( DispatcherPriority.Normal , (Action)window.Close );
                }
            }
        }

        public static int ReportDesignTimeRecordsToLoad { get { return 30; } }

        public static IUIViewPresenter UIViewPresenter
        {
            get
            {
                // Reading before a presenter is assigned throws instead of returning null.
                if ( _uiViewPresenter == null )
                    throw new InvalidOperationException( "RF Framework in not initialised!");
                return _uiViewPresenter;
            }
            set { _uiViewPresenter = value; }
        }
    }

}
