using System;
using System.Windows.Input;
using VALNEVIK.Brivodex.RF.API.Core.Commands;


namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Commands
	{
	/// <summary>
	/// ICommand that wraps every parameter in an RFCommandParam tagged with its command id.
	/// </summary>
	public class RFCommand: ICommand
		{
		#region RelayCommand

		private readonly Action<RFCommandParam> _execute;
		private readonly Predicate<RFCommandParam> _canExecute;

	    /// <summary>
	    /// Relies on CommandManager.RequerySuggested, which holds only weak references to its
	    /// handlers; subscribers have to keep their delegates alive themselves.
	    /// </summary>
	    public event EventHandler CanExecuteChanged
	        {
	        add { CommandManager.RequerySuggested += value; }
	        remove { CommandManager.RequerySuggested -= value; }
	        }
	    private readonly RFRibbonCommandName _commandId;

		/// <summary>
		/// Creates a new command that can always execute.
		/// </summary>
		/// <param name="commandId"></param>
		/// <param name="execute">The execution logic.</param>
		public RFCommand(RFRibbonCommandName commandId, Action<RFCommandParam> execute)
			: this(commandId, execute, null)
			{
		        
			}

        
		/// <summary>
		/// Creates a new command.
		/// </summary>
		/// <param name="commandId"></param>
		/// <param name="execute">The execution logic.</param>
		/// <param name="canExecute">The execution status logic.</param>
        public RFCommand(RFRibbonCommandName commandId, Action<RFCommandParam> execute, Predicate<RFCommandParam> canExecute)
            : this(commandId, execute, canExecute, true)
			{
		        
			}
        
        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        /// <param name="autoCanExecuteUpdating">Tells whether to enable the auto updating of canexecute state or not</param>
        public RFCommand(RFRibbonCommandName commandId, Action<RFCommandParam> execute, Predicate<RFCommandParam> canExecute, bool autoCanExecuteUpdating)
        {
            // The autoCanExecuteUpdating argument is not stored; updates always come from
            // RequerySuggested.
            if (execute == null)
                throw new System.ArgumentNullException("execute");

            _commandId = commandId;
            _execute = execute;
            _canExecute = canExecute;
        }


		public bool CanExecute(object parameter)
			{
		    // With no predicate the command can always execute.
		    return _canExecute == null ||
		           _canExecute(new RFCommandParam(_commandId,parameter));
			}

		public void Execute(object parameter)
			{
		    _execute(new RFCommandParam(_commandId, parameter));
			}

		#endregion
		}

	public class RFCommandParam
		{
		public RFCommandParam()
			:this(RFRibbonCommandName.NullCommand,null)
			{
			}

		public RFCommandParam(RFRibbonCommandName commandId, object parameter)
			{
			CommandId = commandId;
			Parameter = parameter;
			}

		public RFRibbonCommandName CommandId { get; set; }
		public object Parameter { get; set; }
		}
	}
