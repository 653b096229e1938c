using System.Collections.Generic;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.API.FormTemplates.Views
{
    /// <summary>
    /// A table on a form, whose cells are selected one by one.
    /// </summary>
    public interface IFormTable
    {
        IEnumerable<ISelectableComponent> SelectedTableComponents { get; }
    }
}
