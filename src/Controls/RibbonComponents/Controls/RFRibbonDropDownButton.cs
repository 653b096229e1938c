/*
 * Extends the ribbon drop-down button with Command, CommandParameter and CommandTarget properties.
 * Their only effect in this class is on the enabled state: the button follows the command's
 * CanExecute, read once when Command is set and again on each CanExecuteChanged. Nothing in this
 * class executes the command.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
	public class RFRibbonDropDownButton : DropDownButton, ICommandSource
	{
		#region Fields

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(RFRibbonDropDownButton), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnCommandPropertyChanged)));
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(Object), typeof(RFRibbonDropDownButton), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(RFRibbonDropDownButton), new FrameworkPropertyMetadata(null));

		private EventHandler _canExecuteChangedHandler;

		#region Constructors

		public RFRibbonDropDownButton()
		{ }

		#endregion

		#endregion

		#region ICommandSource Members

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary>
		/// Detaches from the old command before attaching to the new one, so a replaced command no
		/// longer toggles this button.
		/// </summary>
		internal static void OnCommandPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var item = dependencyObject as RFRibbonDropDownButton;
			if (item == null)
				return;

			if (args.OldValue is ICommand oldCommand)
			{
				// A new delegate removes the earlier subscription, because delegates with the same
				// target and method compare equal.
				var handler = new EventHandler(item.OnCanExecuteChanged);
				oldCommand.CanExecuteChanged -= handler;
			}

            if (args.NewValue is ICommand newCommand)
			{
                var handler = new EventHandler(item.OnCanExecuteChanged);
				item._canExecuteChangedHandler = handler;
				newCommand.CanExecuteChanged += handler;
				// Takes the new command's state at once, not only on its next CanExecuteChanged.
				item.IsEnabled = newCommand.CanExecute(item.CommandParameter);
			}
			else
			{
				// A cleared command no longer disables the control.
				item.ClearValue(IsEnabledProperty);
			}
		}

		/// <summary>
		/// Uses the CommandParameter current at notification time; changing only the parameter does
		/// not query the command again.
		/// </summary>
		private void OnCanExecuteChanged(object sender, EventArgs e)
		{
			if (Command == null)
				return;

			// Set enable property because control isn't watching ICommands' events ***

			IsEnabled = Command.CanExecute(CommandParameter);
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		#endregion
	}
}
