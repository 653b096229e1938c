namespace VALNEVIK.Brivodex.RF.API.FormTemplates.Views
{
    /// <summary>
    /// A form's view, with the grid its controls snap to.
    /// </summary>
    public interface IFormView
    {
        bool SnapControlsToGrid { get; }

        double FormGridSizeInCM { get; }
    }
}
