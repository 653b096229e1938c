/*
 * Reuses the additional-filter panel cell unchanged under the filter ribbon namespace.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.FilterRibbon
{
    public class CustomCell : VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters.CustomPanel.CustomCell
    {
    }
}
