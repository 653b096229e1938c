using System.Reflection;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// Binds a read-write property of a data source object to the field named by a mapping key:
    /// the value of the field is read from and written to the property.
    /// </summary>
    public class DataBindingSetting
    {
        public DataBindingSetting(object dataSource, PropertyInfo dataProperty, object mappingKey)
        {
            DataSource = dataSource;
            DataProperty = dataProperty;
            MappingKey = mappingKey;
        }

        /// <summary>
        /// The object that holds the property.
        /// </summary>
        public object DataSource { get; private set; }

        /// <summary>
        /// The bound property of <see cref="DataSource"/>.
        /// </summary>
        public PropertyInfo DataProperty { get; private set; }

        /// <summary>
        /// The key of the field the property is bound to.
        /// </summary>
        public object MappingKey { get; private set; }

        /// <summary>
        /// The value of the bound property on the data source.
        /// </summary>
        public object Value
        {
            get { return DataProperty.GetValue(DataSource, null); }
            set { DataProperty.SetValue(DataSource, value, null); }
        }
    }
}
