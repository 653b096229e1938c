/*
 * Holds the filter set controls of one tab. When the tab is a single ISFLWindow, it also holds the
 * saved and default show-inactive-items state and the sorting column for that window. SFLSave
 * copies the window's state into this object, SFLCancel writes the saved state back into the
 * window, and SFLReset returns both the window and the saved state to the defaults. Each SFL
 * method returns false on a non-SFL tab without doing anything.
 */
using System.Collections.Generic;
using System.Windows;

using VALNEVIK.Brivodex.Utilities.General;

using VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{

    public class TabContentInfo
    {
        public TabContentInfo(List<IFilterSetControl> filterSetControlList)
        {
            FilterSetControlList = filterSetControlList;

            // A tab counts as SFL only when it has exactly one control and that control is an
            // ISFLWindow; a null list throws here.
            if (FilterSetControlList.Count == 1 && FilterSetControlList[0] is ISFLWindow)
            {
                IsSFL = true;
                SFLWindow = (ISFLWindow)FilterSetControlList[0];
            }
        }

        public bool DefaultSizeDetermined { get; set; }

        public Size DefaultSize { get; set; }

        public List<IFilterSetControl> FilterSetControlList { get; set; }

        public ISFLWindow SFLWindow { get; private set; }
        public bool IsSFL { get; private set; }

        public bool? SFLInactiveItemsSavedState { get; set; }

        private bool? _SFLInactiveItemsDefaultState;
        public bool? SFLInactiveItemsDefaultState
        {
            get { return _SFLInactiveItemsDefaultState; }
            set
            {
                _SFLInactiveItemsDefaultState = value;
                // Setting the default also overwrites the saved state, so a newly set default is
                // what SFLCancel restores.
                SFLInactiveItemsSavedState = value;
            }
        }

        public bool SFLSave()
        {
            if (!IsSFL) return false;

            SFLInactiveItemsSavedState = SFLWindow.ShowInactiveItemsCheckedState;
            SFLSortingColumn = SFLWindow.SortingColumn;
            return true;
        }

        public bool SFLCancel()
        {
            if (!IsSFL) return false;

            SFLWindow.ResetSearchText();
            SFLWindow.ShowInactiveItemsCheckedState = SFLInactiveItemsSavedState;
            SFLWindow.SortingColumn = SFLSortingColumn;
            SFLWindow.ReflectInactiveItemsList();
            return true;
        }

        public bool SFLReset()
        {
            if (!IsSFL) return false;

            bool titleChanged = false;
            if (!SFLWindow.ShowInactiveItemsCheckedState.IsSame(SFLInactiveItemsDefaultState))
            {
                SFLWindow.ShowInactiveItemsCheckedState = SFLInactiveItemsDefaultState;
                titleChanged = true;
            }

            if (!SFLInactiveItemsSavedState.IsSame(SFLInactiveItemsDefaultState))
            {
                SFLInactiveItemsSavedState = SFLInactiveItemsDefaultState;
                titleChanged = true;
            }

            SFLSortingColumn = null;
            SFLWindow.Reset();
            SFLWindow.ReflectInactiveItemsList();
            // True when either the window's or the saved inactive-items state differed from the
            // default. With default false, window true and saved false, the window is set to false
            // and the result is true.
            return titleChanged;
        }

        public SortingColumnInfo SFLSortingColumn { get; set; }
    }
}
