using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Core.Views;

namespace VALNEVIK.Brivodex.RF.API.Core.Services
{
    /// <summary>
    /// A service of a workspace, working on its view.
    /// </summary>
    public interface IRFService
    {
        IRFView View { get; }

        IRFWorkspaceViewModel WorkSpaceViewModel { get; }
    }
}
