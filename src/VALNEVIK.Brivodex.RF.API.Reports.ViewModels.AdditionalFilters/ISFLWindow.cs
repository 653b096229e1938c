using System.Collections.Generic;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// A select-from-list (SFL) window whose content can be shown inside a tab of the additional
    /// filters window. It is validated as the only filter control of its tab.
    /// </summary>
    public interface ISFLWindow : IFilterSetControl
    {
        /// <summary>
        /// Whether the selected values contain an inactive item.
        /// </summary>
        bool IsSelectedValuesContainsInactiveItem { get; }

        /// <summary>
        /// Whether the list has a field telling active and inactive items apart.
        /// </summary>
        bool HasInactiveField { get; }

        /// <summary>
        /// The state of the "show inactive items" check box.
        /// </summary>
        bool? ShowInactiveItemsCheckedState { get; set; }

        /// <summary>
        /// The column the list is sorted on; null when none.
        /// </summary>
        SortingColumnInfo SortingColumn { get; set; }

        /// <summary>
        /// Takes the window's visual children out of it, so that they can be put elsewhere; empty
        /// while the window has not built them yet.
        /// </summary>
        List<UIElement> HijackVisualChilds();

        /// <summary>
        /// Clears the search text.
        /// </summary>
        void ResetSearchText();

        /// <summary>
        /// Shows or hides the inactive items as <see cref="ShowInactiveItemsCheckedState"/> says.
        /// </summary>
        void ReflectInactiveItemsList();

        /// <summary>
        /// Puts the selection, search and sorting back to their defaults.
        /// </summary>
        void Reset();
    }
}
