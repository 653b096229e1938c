namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// Hosts a custom control in the additional filters window and translates between its views
    /// and the main window.
    /// </summary>
    public interface ICustomControlHost
    {
        /// <summary>
        /// Validates the view shown; false when one of its filter controls fails.
        /// </summary>
        bool Validate();
    }
}
