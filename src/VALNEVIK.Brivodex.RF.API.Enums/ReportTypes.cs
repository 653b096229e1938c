namespace VALNEVIK.Brivodex.RF.API.Enums
{
    /// <summary>
    /// The kinds of report a report workspace holds.
    /// </summary>
    public enum ReportTypes
    {
        Standard,
        Excel
    }
}
