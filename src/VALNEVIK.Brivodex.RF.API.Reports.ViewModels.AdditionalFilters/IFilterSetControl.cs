namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// A control that sets filters in a view of the additional filters window. Its properties
    /// marked with <see cref="FieldMapperAttribute"/> carry the filter values.
    /// </summary>
    public interface IFilterSetControl
    {
        /// <summary>
        /// Checks the values entered; false keeps the user on the view.
        /// </summary>
        bool Validate();
    }
}
