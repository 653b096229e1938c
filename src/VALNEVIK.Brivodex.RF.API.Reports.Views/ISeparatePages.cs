namespace VALNEVIK.Brivodex.RF.API.Reports.Views
{
    /// <summary>
    /// Content that can be split into separate printed pages.
    /// </summary>
    public interface ISeparatePages
    {
        bool IsSeparatePagesEnabled { get; set; }
    }
}
