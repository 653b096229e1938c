namespace VALNEVIK.Brivodex.RF.API.Reports.Views
{
    /// <summary>
    /// The view of a report, which may have no data to show.
    /// </summary>
    public interface IReportView
    {
        bool HasData { get; }
    }
}
