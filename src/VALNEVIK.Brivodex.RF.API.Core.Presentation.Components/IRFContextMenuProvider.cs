using System.Collections.Generic;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A control that adds its own items to the designer's context menu.
    /// </summary>
    public interface IRFContextMenuProvider
    {
        bool HasContextMenuItems { get; }

        IEnumerable<MenuItem> ContextMenuItems { get; }
    }
}
