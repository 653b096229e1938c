using VALNEVIK.Brivodex.RF.API.Core.ViewModels;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows
{
    /// <summary>
    /// A window of the application that hosts a workspace; the application service keeps a
    /// registry of them.
    /// </summary>
    public interface IRFApplicationWindow
    {
        bool IsActive { get; }

        bool IsFocused { get; }

        IRFWorkspaceViewModel WorkspaceViewModel { get; }

        void Close();
    }
}
