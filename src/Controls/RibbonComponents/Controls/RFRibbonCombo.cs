/*
 * Extends the ribbon combo box into an editable command source: picking an item, or confirming
 * typed text, executes Command, and the control is disabled while Command cannot run. Typed text
 * is checked on Return, Tab or focus loss. With AllowNonItemValue off, the text must match an
 * item; with it on, any non-empty text is sent, and Numeric or Currency text is parsed and bounded
 * as it changes. Flags keep the class's own Text writes from being parsed again and keep one edit
 * from being checked twice.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
	public class RFRibbonCombo : Fluent.ComboBox, ICommandSource
	{
		#region Fields

		/// <summary>
		/// Reuses the standard button command properties through AddOwner instead of registering
		/// new ones; only Command gets a change callback here.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty = ButtonBase.CommandParameterProperty.AddOwner(typeof(RFRibbonCombo), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty CommandProperty = ButtonBase.CommandProperty.AddOwner(typeof(RFRibbonCombo), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnCommandChanged)));
		public static readonly DependencyProperty CommandTargetProperty = ButtonBase.CommandTargetProperty.AddOwner(typeof(RFRibbonCombo), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty AllowNonItemValueProperty = DependencyProperty.Register("AllowNonItemValue", typeof(bool), typeof(RFRibbonCombo), new UIPropertyMetadata(false));
		public static readonly DependencyProperty ItemTypeProperty = DependencyProperty.Register("ItemType", typeof(RibbonComboBoxItemType), typeof(RFRibbonCombo), new UIPropertyMetadata(RibbonComboBoxItemType.String));
		/// <summary>
		/// Defaults to Double.MaxValue, which in effect sets no upper limit on Numeric or Currency
		/// text.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(Double), typeof(RFRibbonCombo), new UIPropertyMetadata(Double.MaxValue));

		/// <summary>
		/// Cached result of CanExecuteCommand, read by IsEnabledCore.
		/// </summary>
		private Boolean _currentCanExecute;
		private EventHandler _canExecuteChangedHandler;
		/// <summary>
		/// Item restored when typed text matches no item; it is recorded only after a selection
		/// executes the command.
		/// </summary>
		private Object _lastSelectedItem;
		private string _lastValidText;
		/// <summary>
		/// Raised while this class writes Text itself, so OnPropertyChanged does not parse those
		/// writes.
		/// </summary>
		private bool _supressTextChanged;
		private bool _textChecked;

		#endregion

		#region Constructors

		public RFRibbonCombo()
			: base()
		{
			// Editable so that users can type values, which CheckText and OnPropertyChanged then
			// validate.
			this.IsEditable = true;
		}

		#endregion

		#region ICommandSource Members

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = d as RFRibbonCombo;
			if (item == null)
				return;

			// Removing a newly built delegate works because delegates with the same target and
			// method compare equal.
			var handler = new EventHandler(item.OnCommandCanExecuteChanged);
			if (e.OldValue != null)
			{
				((ICommand)e.OldValue).CanExecuteChanged -= handler;
			}
			if (e.NewValue != null)
			{
				handler = new EventHandler(item.OnCommandCanExecuteChanged);
				item._canExecuteChangedHandler = handler;
				((ICommand)e.NewValue).CanExecuteChanged += handler;

				var newCommand = e.NewValue as RoutedUICommand;

				// If the new command is a standard and if no header is set, use the text.
				if (newCommand != null && item.Header == null)
					item.Header = newCommand.Text;
			}
			// Runs whether the command was set or cleared; with no command, IsEnabledCore no
			// longer blocks the control.
			item.UpdateCanExecute();
		}

		private void OnCommandCanExecuteChanged(object sender, EventArgs e)
		{
			UpdateCanExecute();
		}

		private void UpdateCanExecute()
		{
			_currentCanExecute = Command != null && CanExecuteCommand();
			// Coercion makes WPF read IsEnabledCore again, which is where the cached value takes
			// effect.
			CoerceValue(IsEnabledProperty);
		}

		protected override bool IsEnabledCore
		{
			get
			{
				// For example, a bound command whose CanExecute returns false disables the control
				// even when its parent is enabled; with no command, only the parent's state
				// counts.
				return base.IsEnabledCore && (_currentCanExecute || Command == null);
			}
		}

		protected Boolean CanExecuteCommand()
		{
			var command = Command;
			if (command == null)
				return false;

			var parameter = CommandParameter;
			// Routed commands are queried against CommandTarget.
			if (command is RoutedCommand routed)
				return routed.CanExecute(parameter, CommandTarget);

			return command.CanExecute(parameter);
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

			// A selection change that only removes items, such as clearing, does not execute the
			// command.
			if (Command == null || e.AddedItems == null || e.AddedItems.Count <= 0)
			{
				return;
			}

			// With no CommandParameter, the first newly selected item is passed.
			var parameter = CommandParameter ?? e.AddedItems[0];
			Command.Execute(parameter);
			_lastSelectedItem = SelectedItem;
		}

		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		#endregion

		#region Properties

		public Boolean AllowNonItemValue
		{
			get { return (Boolean)GetValue(AllowNonItemValueProperty); }
			set { SetValue(AllowNonItemValueProperty, value); }
		}

		public RibbonComboBoxItemType ItemType
		{
			get { return (RibbonComboBoxItemType)GetValue(ItemTypeProperty); }
			set { SetValue(ItemTypeProperty, value); }
		}

		public Double MaxValue
		{
			get { return (Double)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}

		#endregion

		#region Methods

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			// Return and Tab confirm the typed text before focus moves.
			if (e.Key == Key.Return || e.Key == Key.Tab)
			{
				CheckText();
				// The focus loss that follows does not check, and send, the same text again.
				_textChecked = true;
			}
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);

			// Skipped when a key has already checked this text; the flag is then reset so the next
			// edit is checked again.
			if (!_textChecked)
				CheckText();
			_textChecked = false;
		}

		private void CheckText()
		{
			// With AllowNonItemValue on, any text can be sent, subject to binding validation;
			// otherwise the text must equal the ToString of some item.
			if (AllowNonItemValue)
			{
				_supressTextChanged = true;

				// Validation errors come from bindings on this control. On an error, the last sent
				// text is restored while suppression is on, so OnPropertyChanged does not parse it
				// again.
				if (ItemType == RibbonComboBoxItemType.Numeric || ItemType == RibbonComboBoxItemType.Currency)
					if (Validation.GetErrors(this).Count > 0)
					{
						MessageBox.Show("This is not a valid number!", "VALNEVIK AccountRight", MessageBoxButton.OK, MessageBoxImage.Error);
						this.Text = _lastValidText;

						_supressTextChanged = false;
						return;
					}

				_supressTextChanged = false;

				// Empty text sends nothing and leaves the last valid text unchanged.
				if (Command != null && !String.IsNullOrEmpty(Text))
				{
					var parameter = CommandParameter ?? Text;
					Command.Execute(parameter);

					_lastValidText = Text;
				}
			}
			else if (Text != String.Empty && !Items.Cast<object>().Where(i => i != null).Select(i => i.ToString()).Contains(Text))
			{
				// For example, with items 10 and 12 the text 11 is rejected, and the box returns
				// to the last selected item, or to empty if none was recorded; null items are
				// ignored when matching.
				MessageBox.Show("This is not a valid entry!", "VALNEVIK AccountRight", MessageBoxButton.OK, MessageBoxImage.Error);
				SelectedItem = _lastSelectedItem;
				Text = _lastSelectedItem != null ? _lastSelectedItem.ToString() : String.Empty;
			}
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			// Changed text is checked again on the next focus loss.
			if (e.Property == TextProperty)
				_textChecked = false;

			// Only Text changes not written by this class, and only with AllowNonItemValue on, go
			// on to parsing.
			if (e.Property != TextProperty || _supressTextChanged || !AllowNonItemValue)
				return;

			// Suppression covers the Text writes below, which would otherwise re-enter this
			// method.
			_supressTextChanged = true;

			// Empty text, and text of String items, is left as typed.
			if (!String.IsNullOrEmpty(Text))
				if (ItemType == RibbonComboBoxItemType.Numeric || ItemType == RibbonComboBoxItemType.Currency)
				{
					Double temp;
					// Currency text is read with its currency symbol; text that does not parse is
					// cleared below.
					var parsed = Double.TryParse(Text, ItemType == RibbonComboBoxItemType.Currency ? NumberStyles.Currency : NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out temp);

					// Negative values and values above MaxValue clear the text. The text is
					// reformatted only when the format would round it, so "0", "12." and "12.3"
					// stay as typed; with format "0.#", 12.34 becomes "12.3"; "C2" uses the current
					// culture's currency format.
					if (parsed && temp >= 0 && temp <= MaxValue)
					{
						var format = ItemType == RibbonComboBoxItemType.Numeric ? "0.#" : "C2";
						if (Math.Round(temp, ItemType == RibbonComboBoxItemType.Numeric ? 1 : 2) != temp)
							Text = temp.ToString(format);
					}
					else
						Text = String.Empty;
				}

			_supressTextChanged = false;
		}

		#endregion
	}
}
