using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Enums;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels
{
    /// <summary>
    /// The workspace of a report, whose type and Excel template the layout file keeps.
    /// </summary>
    public interface IReportWorkspaceViewModel : IRFWorkspaceViewModel
    {
        ReportTypes ReportType { get; set; }

        string ExcelTemplateFilename { get; set; }
    }
}
