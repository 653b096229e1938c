using System.Collections.Generic;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// The binding settings of a window, in the order they were found.
    /// </summary>
    public class DataBindingSettingList<T> : List<T> where T : DataBindingSetting
    {
        public DataBindingSettingList()
            : base()
        {
        }
    }
}
