/*
 * A UserControl whose content is a CustomControlBase; on initialization it takes that content and
 * validates a view whenever the control reports a view change. GetFilterControlMappedFieldList
 * gathers every property marked with FieldMapperAttribute into one list of
 * FilterControlMappedFieldSetting objects, kept for the host's lifetime. These properties come
 * from each view's filter set controls and from the host itself. Each view index, and
 * ViewHostIndex for the host, is loaded at most once, so repeated calls add only views that have
 * appeared since.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;

using VALNEVIK.Brivodex.Utilities;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    // This base works as a translator between the CustomControl and main window (RFReportManager).
    // Since CustomControl may have multiple views, we must determine which view we are at when referring to a mapped field.
    public abstract class CustomControlHostBase : UserControl, ICustomControlHost
    {

        public CustomControlBase CustomControl { get; protected set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Content must already be a CustomControlBase here; the cast throws otherwise, and
            // null content makes the next line throw.
            CustomControl = (CustomControlBase)Content;
            CustomControl.OnCurrentViewChange += Validate;
        }

        private FilterControlMappedFieldSettingList FilterControlMappedFieldList = new FilterControlMappedFieldSettingList();
        private List<int> ViewDataBindingSourceListLoaded = new List<int>();
        private void SetupFilterControlMappedFieldList()
        {
            foreach (int viewIndex in CustomControl.FilterSetControlList.Keys)
            {
                // Views already recorded are skipped, so settings are never added twice for the
                // same view.
                if (ViewDataBindingSourceListLoaded.Contains(viewIndex)) continue;
                foreach (IFilterSetControl filterSetControl in CustomControl.FilterSetControlList[viewIndex].FilterSetControlList)
                {
                    Dictionary<PropertyInfo, FieldMapperAttribute> mappingInfoList = filterSetControl.GetType().GetPropertiesWithSpecificAttribute<FieldMapperAttribute>();
                    if (mappingInfoList == null) continue;

                    foreach (PropertyInfo prop in mappingInfoList.Keys)
                    {
                        // Mapped properties must be readable and writable; otherwise an
                        // ApplicationException names the property's module path and name.
                        if (!prop.CanRead || !prop.CanWrite)
                        {
                            throw new ApplicationException((string.Format("Property {0} must be Read+Write!", prop.Module.FullyQualifiedName + "." + prop.Name)));
                        }
                        FilterControlMappedFieldSetting filterControlMappedFieldSetting = new FilterControlMappedFieldSetting(filterSetControl, prop, mappingInfoList[prop].MappingKey);
                        FilterControlMappedFieldList.Add(filterControlMappedFieldSetting);
                    }
                }
                // A view is marked loaded only after all its controls succeed; an exception leaves
                // it unmarked, though any settings added before the throw stay in the list.
                ViewDataBindingSourceListLoaded.Add(viewIndex);
            }

            // Setting up on view host controls.
            if (!ViewDataBindingSourceListLoaded.Contains(ViewHostIndex))
            {
                // The host's own marked properties use the host itself as data source and are
                // recorded under ViewHostIndex.
                Dictionary<PropertyInfo, FieldMapperAttribute> mappingInfoList = GetType().GetPropertiesWithSpecificAttribute<FieldMapperAttribute>();
                if (mappingInfoList != null)
                {
                    foreach (PropertyInfo prop in mappingInfoList.Keys)
                    {
                        if (!prop.CanRead || !prop.CanWrite)
                        {
                            throw new ApplicationException((string.Format("Property {0} must be Read+Write!", prop.Module.FullyQualifiedName + "." + prop.Name)));
                        }
                        FilterControlMappedFieldSetting filterControlMappedFieldSetting = new FilterControlMappedFieldSetting(this, prop, mappingInfoList[prop].MappingKey);
                        FilterControlMappedFieldList.Add(filterControlMappedFieldSetting);
                    }
                }
                ViewDataBindingSourceListLoaded.Add(ViewHostIndex);
            }
            
        }

        public FilterControlMappedFieldSettingList GetFilterControlMappedFieldList()
        {
            // Setting up the mapped fields.
            SetupFilterControlMappedFieldList();
            // The same list instance is returned on every call and grows as new views are loaded.
            return FilterControlMappedFieldList;
        }

        public bool Validate(int viewIndex)
        {
            // The control's own check runs first; ValidateView is reached only when it passes.
            if (!CustomControl.Validate(viewIndex)) return false;

            return ValidateView(viewIndex);
        }

        public bool Validate()
        {
            // Validates whichever view the control currently has selected.
            return Validate(CustomControl.SelectedIndex);
        }

        public abstract bool ValidateView(int viewIndex);

        public IRFDataViewModel DataViewModel { get; set; }

        /// <summary>
        /// Key under which the host's own properties are recorded as loaded.
        /// </summary>
        public const int ViewHostIndex = -1;
        public virtual void CustomizableRoutine() { }

    }
}
