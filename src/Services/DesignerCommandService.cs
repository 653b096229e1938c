using System;
using VALNEVIK.Brivodex.RF.API.Core.Commands;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Services
{
    /// <summary>
    /// Provides a mechanism to communicate among multiple commandable widgets on a winform.
    /// Typical features include the following:
    /// * Commands consumed during the configuration only.
    /// * Commands frame for generic interaction between user interface elements.
    /// </summary>
    public class DesignerCommandService : RFDesignService, IRFCommandService
    {
        public DesignerCommandService()
            : this( null )
        {

        }

        public DesignerCommandService( API.Core.ViewModels.IRFWorkspaceViewModel workSpaceVM )
            : base( workSpaceVM )
        {
            IsBlocked = false;
            ToolBoxSrv = new RFToolBoxService( this );
        }

        #region Public Events

        public event CanExecuteRFCommandEventHandler CanExecuteRFCommand;

        public event RFCommandExecutedEventHandler RFCommandExecuted;

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to execute the supplied command.
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="parameter"></param>
        public virtual void ExecuteRFCommand( RFRibbonCommandName commandId , object parameter )
        {
            // While blocked, commands are dropped silently rather than queued.
            if ( RFCommandExecuted != null && !IsBlocked )
            {
                RFCommandExecuted( this , new RFCommandExecutedEventArgs( commandId , parameter ) );
            }
        }
        /// <summary>
        /// Method to determine whether a given command can be executed in the service available.
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="parameter"></param>                
        public virtual bool CanRFCommandExecute( RFRibbonCommandName commandId , object parameter )
        {
            // With several handlers the last one to set CanExecute decides. With no handlers the
            // answer is false.
            if ( CanExecuteRFCommand != null )
            {
                var args = new CanExecuteRFCommandEventArgs( commandId , parameter );
                CanExecuteRFCommand( this , args );
                return args.CanExecute;
            }
            return false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the tool selection service instance
        /// </summary>
        public IRFToolBoxService ToolBoxSrv { get; private set; }

        #endregion

        #region Private methods

        private bool IsBlocked { get; set; }

        #endregion

        /// <summary>
        /// Block and Unblock do not nest, so one Unblock releases all earlier Block calls.
        /// </summary>
        public void Block()
        {
            IsBlocked = true;
        }

        public void Unblock()
        {
            IsBlocked = false;
        }
    }

    #region Event Args classes

    /// <summary>
    /// Command execution event args
    /// </summary>
    public class CanExecuteRFCommandEventArgs : EventArgs
    {
        public CanExecuteRFCommandEventArgs( RFRibbonCommandName commandId , object parameter )
        {
            CommandId = commandId;
            CommandParameter = parameter;
        }

        /// <summary>
        /// Command to be executed
        /// </summary>
        public RFRibbonCommandName CommandId { get; private set; }

        /// <summary>
        /// Command parameter
        /// </summary>
        public object CommandParameter { get; private set; }

        /// <summary>
        /// Can execute result
        /// </summary>
        public bool CanExecute { get; set; }
    }

    /// <summary>
    /// Command executed event argurements
    /// </summary>
    public class RFCommandExecutedEventArgs : EventArgs
    {
        public RFCommandExecutedEventArgs( RFRibbonCommandName commandId , object parameter )
        {
            CommandId = commandId;
            CommandParameter = parameter;
        }

        /// <summary>
        /// Command to be executed
        /// </summary>
        public RFRibbonCommandName CommandId { get; private set; }

        /// <summary>
        /// Command parameter
        /// </summary>
        public object CommandParameter { get; private set; }
    }
    #endregion
}
