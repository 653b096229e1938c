namespace VALNEVIK.Brivodex.RF.API.Core.ViewModels
{
    /// <summary>
    /// The file a workspace attaches when it sends its report by email.
    /// </summary>
    public enum SendToEmailType
    {
        PDF,
        XPS,
        CSV,
        TSV,
        XLS
    }
}
