/*
 * Contract that loads custom report data, with a no-data flag, and exposes a workspace view model.
 */
using VALNEVIK.Brivodex.API.Entities;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    public interface IRFWorkspaceLoader
    {
        void LoadReport(ICustomReport customReportData, bool runWithNoData);

        IRFWorkspaceViewModel WorkspaceViewModel { get; }
    }
}
