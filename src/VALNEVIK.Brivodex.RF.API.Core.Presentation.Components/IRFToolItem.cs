using System;

namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A ribbon item that arms an insert tool for a component type.
    /// </summary>
    public interface IRFToolItem
    {
        Type ComponentType { get; }

        IDesignComponent Component { get; set; }

        /// <summary>
        /// Called once the tool's component has been inserted.
        /// </summary>
        void ToolUsed();
    }
}
