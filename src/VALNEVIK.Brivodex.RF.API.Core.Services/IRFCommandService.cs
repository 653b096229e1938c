using VALNEVIK.Brivodex.RF.API.Core.Commands;

namespace VALNEVIK.Brivodex.RF.API.Core.Services
{
    /// <summary>
    /// Carries the ribbon's commands to the view that handles them.
    /// </summary>
    public interface IRFCommandService : IRFService
    {
        IRFToolBoxService ToolBoxSrv { get; }

        void ExecuteRFCommand(RFRibbonCommandName commandId, object parameter);

        bool CanRFCommandExecute(RFRibbonCommandName commandId, object parameter);

        /// <summary>
        /// Drops the commands sent until Unblock is called.
        /// </summary>
        void Block();

        void Unblock();
    }
}
