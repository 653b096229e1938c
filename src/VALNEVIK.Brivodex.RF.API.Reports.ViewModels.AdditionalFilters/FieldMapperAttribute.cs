using System;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// Marks a read-write property of a filter control (or of its host) as carrying the value of
    /// the field named by <see cref="MappingKey"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FieldMapperAttribute : Attribute
    {
        /// <summary>
        /// The key of the field the property is mapped to.
        /// </summary>
        public string MappingKey { get; set; }
    }
}
