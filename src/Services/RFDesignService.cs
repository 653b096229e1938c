using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Core.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Services
{
    /// <summary>
    /// Report Form Service base implementation. Derived from IRFService.
    /// </summary>
    public class RFDesignService : IRFService
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RFDesignService()
        {
        }

        /// <summary>
        /// Constructor with Work Space viewModel
        /// </summary>
        /// <param name="workspaceVM"></param>
        public RFDesignService(IRFWorkspaceViewModel workspaceVM)
        {
            // The view is taken from the workspace view model; without one there is no view.
            WorkSpaceViewModel = workspaceVM;
            View = workspaceVM != null ? workspaceVM.View : null;
        }

        /// <summary>
        /// Constructor with view
        /// </summary>
        /// <param name="view"></param>
        public RFDesignService(IRFView view)
        {
            // Built this way, WorkSpaceViewModel stays null.
            View = view;
        }

        /// <summary>
        /// Property that returns the IRFView instance.
        /// </summary>
        public IRFView View { get; private set; }

        /// <summary>
        /// Reference to workSpaceViewModel
        /// </summary>
        public IRFWorkspaceViewModel WorkSpaceViewModel { get; protected set; }
    }
}
