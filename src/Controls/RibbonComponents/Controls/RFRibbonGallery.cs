/*
 * Extends the ribbon gallery so that selecting an item executes a bound command, and keeps the
 * gallery enabled only while that command can run. Selection changes call Command with
 * CommandParameter or the newly selected item. The enabled state is read when Command is set and
 * refreshed on each CanExecuteChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
	public class RFRibbonGallery : Gallery, ICommandSource
	{
		#region Fields

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(RFRibbonGallery), new UIPropertyMetadata(null, new PropertyChangedCallback(OnCommandPropertyChanged)));
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(Object), typeof(RFRibbonGallery), new UIPropertyMetadata(null));

		private EventHandler _canExecuteChangedHandler;

		#region Constructors

		public RFRibbonGallery()
		{ }

		#endregion

		#endregion

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

			// A change that only removes items, such as clearing the selection, does not execute
			// the command.
			if (Command == null || e.AddedItems == null || e.AddedItems.Count <= 0)			
				return;
			
			// For example, with no CommandParameter, picking an item passes that item; when
			// several items are added at once, only the first is passed.
			var parameter = CommandParameter ?? e.AddedItems[0];
			Command.Execute(parameter);
		}

		#region ICommandSource Members

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		internal static void OnCommandPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			var item = dependencyObject as RFRibbonGallery;
			if (item == null)
				return;

			// The old command's handler is removed by an equal delegate, since delegates with the
			// same target and method compare equal.
			if (args.OldValue is ICommand oldCommand)
			{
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

		private void OnCanExecuteChanged(object sender, EventArgs e)
		{
			if (Command == null)			
				return;

			IsEnabled = Command.CanExecute(CommandParameter);
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public IInputElement CommandTarget
		{
			// Always returns this gallery, and the value cannot be set.
			get { return this; }
		}

		#endregion
	}
}
