namespace VALNEVIK.Brivodex.API.Core.Validation
{
    /// <summary>
    /// How serious a validation message is.
    /// </summary>
    public enum Severity
    {
        Info,
        Warning,
        Error
    }
}
