using System.ComponentModel;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// The column a list is sorted on, and the direction.
    /// </summary>
    public class SortingColumnInfo
    {
        public SortingColumnInfo(GridViewColumnHeader header, ListSortDirection sortDirection)
        {
            Header = header;
            SortDirection = sortDirection;
        }

        public GridViewColumnHeader Header { get; private set; }

        public ListSortDirection SortDirection { get; private set; }
    }
}
