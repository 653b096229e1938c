using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.API.Core.Services
{
    /// <summary>
    /// Arms the insert tool that a ribbon item asks for, and disarms it once used.
    /// </summary>
    public interface IRFToolBoxService
    {
        IRFToolItem ActiveTool { get; }

        IDesignComponent ItemToBeInserted { get; }

        void ExecuteTool(IRFToolItem toolItem);

        void CancelTool(IRFToolItem toolItem);

        void InsertOperationCompleted();
    }
}
