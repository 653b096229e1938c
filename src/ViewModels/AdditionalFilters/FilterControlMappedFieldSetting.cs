/*
 * Binding setting that ties together a data source, one of its properties and a mapping key. When
 * the source is an IFilterSetControl it is also kept in FilterSetControl, which otherwise stays
 * null. The list class is the typed collection that CustomControlHostBase fills.
 */
using VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    public class FilterControlMappedFieldSetting : DataBindingSetting
    {
        public IFilterSetControl FilterSetControl { get; set; }

        public FilterControlMappedFieldSetting(object dataSource, System.Reflection.PropertyInfo dataProperty, object mappingKey)
            : base(dataSource, dataProperty, mappingKey)
        {
            if (dataSource is IFilterSetControl)
            {
                FilterSetControl = (IFilterSetControl)dataSource;
            }
        }
    }

    public class FilterControlMappedFieldSettingList : DataBindingSettingList<FilterControlMappedFieldSetting>
    {
        public FilterControlMappedFieldSettingList()
            : base() { }
    }

}
