using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// A list column that sorts the list on a property when its header is clicked.
    /// </summary>
    public class CustomGridViewColumn : GridViewColumn
    {
        /// <summary>
        /// The column the list is sorted on when it is first shown.
        /// </summary>
        public bool IsDefaultSortColumn { get; set; }

        /// <summary>
        /// The property of the items that the column sorts on; none means the column does not sort.
        /// </summary>
        public string SortPropertyName { get; set; }
    }
}
