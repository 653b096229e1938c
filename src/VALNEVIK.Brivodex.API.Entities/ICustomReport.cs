namespace VALNEVIK.Brivodex.API.Entities
{
    /// <summary>
    /// A custom report kept by the host program: its layout file as bytes.
    /// </summary>
    public interface ICustomReport
    {
        byte[] ReportData { get; }
    }
}
