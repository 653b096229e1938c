using System;

namespace VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters
{
    /// <summary>
    /// Tab content standing for a select-from-list (SFL) window: when the tab is selected, a window
    /// of <see cref="WindowClass"/> is created and its content moved into the tab.
    /// </summary>
    public interface ISFLControl
    {
        /// <summary>
        /// The type of the SFL window; a Window implementing <see cref="ISFLWindow"/>, with a
        /// parameterless constructor.
        /// </summary>
        Type WindowClass { get; }
    }
}
