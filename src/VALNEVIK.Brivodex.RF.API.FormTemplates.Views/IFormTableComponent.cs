namespace VALNEVIK.Brivodex.RF.API.FormTemplates.Views
{
    /// <summary>
    /// A cell of a form table.
    /// </summary>
    public interface IFormTableComponent
    {
        bool AllowTransparentBackground { get; }
    }
}
