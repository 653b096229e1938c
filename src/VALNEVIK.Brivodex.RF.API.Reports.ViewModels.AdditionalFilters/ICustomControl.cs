namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// The tabbed control of an additional filters window; each tab is one view of filters.
    /// </summary>
    public interface ICustomControl
    {
        /// <summary>
        /// Validates the filter controls of the view; false when one of them fails.
        /// </summary>
        bool Validate(int viewIndex);
    }
}
