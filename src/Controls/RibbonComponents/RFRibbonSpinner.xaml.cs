/*
 * Implements a numeric spinner: a text box with filtered key input, plus up and down buttons and
 * arrow and page keys. Its value is kept between MinValue and MaxValue. The displayed text is the
 * live value, since the CurrentValue getter parses it, while _currentValue records the last value
 * the setter committed. Behavior chooses how Command runs: normally every text change passes the
 * raw string, while in PrintScale mode the setter passes the committed double. Configuration lives
 * in plain properties that EndInit checks once before writing the initial text, so they must be
 * set before initialization ends.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    /// <summary>
    /// Interaction logic for RFRibbonSpinner.xaml
    /// </summary>
    public partial class RFRibbonSpinner
    {
        /// <summary>
        /// Setting Command ties the spinner's IsEnabled to the command's CanExecute.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(RFRibbonSpinner),
                new UIPropertyMetadata(null, OnCommandPropertyChanged));

        /// <summary>
        /// A value written here is clamped through CurrentValue, unless the spinner is in
        /// PrintScale mode.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(double),
                typeof(RFRibbonSpinner),
                new UIPropertyMetadata(0.0, OnValueChanged));


        private static void OnCommandPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var commandSource = dependencyObject as RFRibbonSpinner;
            if (commandSource == null)
                return;

            // Unhooks the old command so its CanExecuteChanged no longer toggles this spinner.
            if (args.OldValue is ICommand)
            {
                ((ICommand) args.OldValue).CanExecuteChanged -= commandSource.OnCanExecuteChanged;
            }

            if (args.NewValue is ICommand)
            {
                ((ICommand) args.NewValue).CanExecuteChanged += commandSource.OnCanExecuteChanged;
                // Takes the new command's state at once, not only on its next CanExecuteChanged.
                commandSource.IsEnabled = ((ICommand) args.NewValue).CanExecute(null);
            }
            else
            {
                // A cleared command no longer disables the spinner.
                commandSource.ClearValue(IsEnabledProperty);
            }
        }

        /// <summary>
        /// CanExecute is always queried with a null parameter, even though Execute receives text or
        /// a double.
        /// </summary>
        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            if (Command == null)
                return;
            IsEnabled = Command.CanExecute(null);
        }

        public RFRibbonSpinner()
        {
            InitializeComponent();
            // These handlers are hooked after InitializeComponent, which creates txtValue.
            txtValue.PreviewKeyDown += OnPreviewKeyDown;
            txtValue.PreviewKeyUp += OnPreviewKeyUp;
            txtValue.PreviewTextInput += OnPreviewTextInput;
            txtValue.TextChanged += txtValue_TextChanged;
            txtValue.PreviewLostKeyboardFocus += OnPreviewLostKeyboardFocus;
            ToolTipOpening += OnToolTipOpening;

        }



        /// <summary>
        /// The tooltip text is refreshed each time it opens, so it shows limits changed after
        /// EndInit.
        /// </summary>
        private void OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            tbMinV.Text = MinValue.ToString();
            tbMaxV.Text = MaxValue.ToString();
            tbDefV.Text = InitialValue.ToString();
        }

        /// <summary>
        /// Lets through only single numeric characters, the decimal point and the minus sign; the
        /// last two are filtered in the key-down handler.
        /// </summary>
        private static void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var enabled = false;
            // Char.IsNumber also accepts non-ASCII numeric characters, and input of more than one
            // character at once is rejected whole.
            if (e.Text != null && e.Text.Length == 1 && (Char.IsNumber(e.Text, 0) || e.Text == "." || e.Text == "-"))
            {
                enabled = true;
            }
            e.Handled = !enabled;
        }

        /// <summary>
        /// Runs for every text change, including partial input and text written by the CurrentValue
        /// setter or EndInit. For example, typing 12 calls Execute with "1" and then with "12".
        /// </summary>
        private void txtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Command != null && !IsPrintScaleMode)
            {
                Command.Execute(txtValue.Text);
            }
        }

        /// <summary>
        /// Commits typed text. A number goes through the clamping setter, so 150 with MaxValue 100
        /// becomes 100. For unparseable text the getter also falls back to MinValue, so the box is
        /// rewritten to MinValue and _currentValue stays as it was.
        /// </summary>
        private void OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            double val;
            if (Double.TryParse(txtValue.Text, out val))
            {
                CurrentValue = val;
            } 
            else if (txtValue.Text != CurrentValue.ToString())
            {
                txtValue.Text = CurrentValue.ToString();
            }
        }

        /// <summary>
        /// XAML sets properties before EndInit, so this is where the settings are checked together,
        /// and a bad combination throws InvalidDataException.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            if (MinValue > MaxValue)
            {
                throw new InvalidDataException("MinValue must be less than MaxValue");
            }

            if (InitialValue < MinValue || InitialValue > MaxValue)
            {
                throw new InvalidDataException("InitialValue must be between MinValue and MaxValue");
            }

            if (_spinnerType == SpinnerNumericType.Integer)
            {
                // Convert.ToInt32 rounds, so a step of 1.5 becomes 2, differs from the original,
                // and throws.
                if (Convert.ToInt32(SmallStep) != SmallStep)
                    throw new InvalidDataException("Integer type value is required for SmallStep");

                if (Convert.ToInt32(Step) != Step)
                    throw new InvalidDataException("Integer type value is required for Step");
            }

            // Equal steps are allowed.
            if (SmallStep > Step)
            {
                throw new InvalidDataException("SmallStep value must be less than Step value.");
            }

            // _currentValue starts at 0, so an InitialValue of 0 only syncs the text. Any other
            // value is committed and, in PrintScale mode, runs the command.
            CurrentValue = InitialValue;
            txtValue.Text = CurrentValue.ToString();
            // The suffix text is set only here; later SuffixChar changes adjust just its width.
            txtSuffix.Text = SuffixChar;
        }

        #region properties

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

       

        /// <summary>
        /// These are plain fields rather than dependency properties, so they cannot be bound and
        /// are validated only in EndInit. The defaults give a range of 0 to 100 starting at 50.
        /// </summary>
        private int _minValue;

        public int MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }
        private int _maxValue = 100;
        public int MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }
        private int _initialValue = 50;
        public int InitialValue
        {
            get
            {
                return _initialValue;
            }
            set
            {
                _initialValue = value;
            }
        }

        /// <summary>
        /// Step applies with Shift held and SmallStep otherwise; either is added to or subtracted
        /// from the current value.
        /// </summary>
        private double _step = 1;
        public double Step
        {
            get { return _step; }
            set { _step = value; }
        }

        private double _smallStep = 1;

        public double SmallStep
        {
            get
            {
                return _smallStep;
            }
            set
            {
                _smallStep = value;
            }
        }



        private string _suffixChar = "";
        public string SuffixChar
        {
            get
            {
                return _suffixChar;
            }
            set
            {
                _suffixChar = value;
                // A width of 0 hides an empty suffix. This line touches txtSuffix, so it needs
                // InitializeComponent to have run.
                txtSuffix.Width = _suffixChar == "" ? 0 : 15;
            }
        }

        /// <summary>
        /// Holds the last committed value. The setter compares against it so that an unchanged
        /// value does not run the command again.
        /// </summary>
        private double _currentValue;

        public double CurrentValue
        {
            get
            {
                // Reads the text rather than the field and does not clamp, so typed 500 reads as
                // 500 until committed. Empty or unparseable text reads as MinValue.
                double parsed;
                var text = txtValue.Text.Trim();
                return !string.IsNullOrEmpty(text) && double.TryParse(text, out parsed)
                              ? parsed
                              : MinValue;
            }
            set
            {
                // Example with a range of 0 to 100: 130 becomes 100, and -5 becomes 0.
                if (value < MinValue)
                {
                    value = MinValue;
                }
                else if (value > MaxValue)
                {
                    value = MaxValue;
                }
                // An unchanged value only rewrites text that differs and runs no command. For
                // example, typed 150 is committed as 100 while 100 is already stored.
                if (_currentValue == value)
                {
                    if (value.ToString() != txtValue.Text)
                    {
                        txtValue.Text = value.ToString();
                    }
                    return;
                }
                _currentValue = value;
                txtValue.Text = _currentValue.ToString();
                // In PrintScale mode the command receives the double. While a key-down handler has
                // the flag set, the command is skipped once and the flag is cleared.
                if (IsPrintScaleMode)
                {
                    if (SkipTriggerAsRepeatingKeyPressed)
                    {
                        SkipTriggerAsRepeatingKeyPressed = false;
                        return;
                    }
                    if (Command != null)
                    {
                        Command.Execute(_currentValue);
                    }
                }
            }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// In PrintScale mode, external Value changes are ignored.
        /// </summary>
        private static void OnValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var spinner = dependencyObject as RFRibbonSpinner;
            if (spinner != null && !spinner.IsPrintScaleMode)
            {
                spinner.CurrentValue = (double)eventArgs.NewValue;
            }
        }
        #endregion

        /// <summary>
        /// Defaults to Integer, and only the string "Decimal" (any case) switches the type. Any
        /// other string leaves the type unchanged, so the getter reports only "Decimal" or
        /// "Integer".
        /// </summary>
        private SpinnerNumericType _spinnerType = SpinnerNumericType.Integer;
        public string SpinnerType
        {
            get
            {

                return _spinnerType == SpinnerNumericType.Decimal ? "Decimal" : "Integer";
            }
            set
            {
                if (value.ToUpper() == "DECIMAL")
                    _spinnerType = SpinnerNumericType.Decimal;
            }
        }

        /// <summary>
        /// Marks the click handled only when the value actually moved.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            var stepSize = GetStepSize();
            e.Handled = IncreaseValue(stepSize);
        }

        private void btnDownp_Click(object sender, RoutedEventArgs e)
        {
            var stepSize = GetStepSize();
            e.Handled = DecreaseValue(stepSize);
        }

        /// <summary>
        /// Starts from the text-derived value. Example with MaxValue 100 and step 5: 97 becomes
        /// 102, is clamped to 100, and the method returns true. At 100 it returns false and changes
        /// nothing.
        /// </summary>
        private bool IncreaseValue(double step)
        {
            if (CurrentValue < MaxValue)
            {
                var newvalue = CurrentValue + step;
                if (newvalue > MaxValue)
                {
                    newvalue = MaxValue;
                }
                CurrentValue = newvalue;
                return true;
            }
            return false;
        }

        private bool DecreaseValue(double step)
        {
            if (CurrentValue > MinValue)
            {
                var newvalue = CurrentValue - step;
                if (newvalue < MinValue)
                {
                    newvalue = MinValue;
                }
                CurrentValue = newvalue;
                return true;
            }
            return false;
        }

        private bool SkipTriggerAsRepeatingKeyPressed;
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The flag set here makes CurrentValue skip its print-scale command; the command then
            // runs from the key-up handler. It is cleared after the key, so a value already at its
            // limit does not leave it set for a later spin-button change.
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.PageDown || e.Key == Key.PageUp)
            {
                e.Handled = true;
                SkipTriggerAsRepeatingKeyPressed = true;
                // PageUp and PageDown jump to the limits, while Up and Down step by GetStepSize.
                // For example, Shift+Up with Step 10 takes 40 to 50.
                if (e.Key == Key.PageUp) CurrentValue = MaxValue;
                if (e.Key == Key.PageDown) CurrentValue = MinValue;
                double stepSize = GetStepSize();
                if (e.Key == Key.Up) IncreaseValue(stepSize);
                if (e.Key == Key.Down) DecreaseValue(stepSize);
                SkipTriggerAsRepeatingKeyPressed = false;
                return;
            }

            switch(e.Key)
            {
                case Key.Enter:
                    e.Handled = true;
                    // Enter commits the text the same way as losing focus. The handler does not
                    // use its event argument, so null is passed.
                    OnPreviewLostKeyboardFocus(sender,null);
                    return;

                // Editing and navigation keys pass through unchanged.
                case Key.Back:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                case Key.End:
                case Key.Home:
                    break;

                default:
                    // Other keys are checked against the trimmed text and the caret position, and
                    // characters that pass still go through OnPreviewTextInput.
                    var currentText = txtValue.Text.Trim();
                    var caretIdx = txtValue.CaretIndex;
                    e.Handled = !IsValidKey(currentText, caretIdx, e.Key);
                    break;
            }
        }

        /// <summary>
        /// Runs in both modes once an arrow or page key is released. In normal mode the command has
        /// already received the text from TextChanged and now also gets this double, so its Execute
        /// has to accept both.
        /// </summary>
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.PageDown || e.Key == Key.PageUp)
            {
                if(Command != null)
                {
                    Command.Execute(CurrentValue);
                }
            }
        }

        /// <summary>
        /// Only Shift on its own selects Step; Shift together with Ctrl or Alt uses SmallStep.
        /// </summary>
        private double GetStepSize()
        {
            return Keyboard.Modifiers == ModifierKeys.Shift ? Step : SmallStep;
        }

        /// <summary>
        /// A decimal point is allowed only in Decimal mode and only when the text has no point yet.
        /// A minus is allowed only when MinValue is negative, the text has no minus, and the caret
        /// is at the start. Digits from the top row or the numeric pad always pass, and any other
        /// key returns false.
        /// </summary>
        private bool IsValidKey(string currentText, int caretIdx, Key key)
        {
            var enabled = false;
            if (key == Key.Decimal ||key == Key.OemPeriod)
            {
                if ((_spinnerType == SpinnerNumericType.Decimal) &&
                    (currentText.IndexOf('.') == -1))
                {
                    enabled = true;
                }
            }

            if(key == Key.Subtract || key == Key.OemMinus)
            {
                if(MinValue < 0 && currentText.IndexOf('-') == -1 && caretIdx == 0)
                {
                    enabled = true;
                }
            }

            if ((key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9))
            {
                enabled = true;
            }

            return enabled;
        }

        /// <summary>
        /// Refuses Paste, which would otherwise bypass the key filters.
        /// </summary>
        private void txtValue_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Passes through to the text box's own length limit.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return txtValue.MaxLength;
            }
            set
            {
                txtValue.MaxLength = value;
            }
        }

        /// <summary>
        /// PrintScale selects the mode in which committed doubles, not raw text, go to the command.
        /// </summary>
        public Behaviors Behavior { get; set; }

        private bool IsPrintScaleMode
        {
            get
            {
                return Behavior == Behaviors.PrintScale;
            }
        }
    }
}
