// Stand-in for the Fluent ribbon library: Spinner is a number box with up and down buttons. The
// buttons and the Up and Down keys step the value by SmallChange; a typed number is taken on
// Enter or when the box loses focus. The value stays between Minimum and Maximum and each
// change raises ValueChanged (all three from RangeBase). The template (in Themes/Generic.xaml)
// has the parts PART_TextBox, PART_ButtonUp and PART_ButtonDown.
namespace Fluent
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Number box with up and down buttons.
    /// </summary>
    public class Spinner : RangeBase
    {
        /// <summary>
        /// Command for a new value. The spinner does not run it itself: its users run it from
        /// ValueChanged.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(Spinner),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Format of the value in the text box: up to two decimals.
        /// </summary>
        private const string DisplayFormat = "0.##";

        private TextBox _textBox;
        private ButtonBase _buttonUp;
        private ButtonBase _buttonDown;

        static Spinner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(typeof(Spinner)));
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            if (this._textBox != null)
            {
                this._textBox.LostKeyboardFocus -= this.OnTextBoxLostKeyboardFocus;
            }

            if (this._buttonUp != null)
            {
                this._buttonUp.Click -= this.OnButtonUpClick;
            }

            if (this._buttonDown != null)
            {
                this._buttonDown.Click -= this.OnButtonDownClick;
            }

            base.OnApplyTemplate();

            this._textBox = GetTemplateChild("PART_TextBox") as TextBox;
            this._buttonUp = GetTemplateChild("PART_ButtonUp") as ButtonBase;
            this._buttonDown = GetTemplateChild("PART_ButtonDown") as ButtonBase;

            if (this._textBox != null)
            {
                this._textBox.LostKeyboardFocus += this.OnTextBoxLostKeyboardFocus;
            }

            if (this._buttonUp != null)
            {
                this._buttonUp.Click += this.OnButtonUpClick;
            }

            if (this._buttonDown != null)
            {
                this._buttonDown.Click += this.OnButtonDownClick;
            }

            this.UpdateText();
        }

        /// <summary>
        /// Shows the new value before ValueChanged is raised.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            this.UpdateText();
            base.OnValueChanged(oldValue, newValue);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            switch (e.Key)
            {
                case Key.Up:
                    this.Step(this.SmallChange);
                    e.Handled = true;
                    break;
                case Key.Down:
                    this.Step(-this.SmallChange);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    this.CommitText();
                    e.Handled = true;
                    break;
            }
        }

        private void OnButtonUpClick(object sender, RoutedEventArgs e)
        {
            this.Step(this.SmallChange);
        }

        private void OnButtonDownClick(object sender, RoutedEventArgs e)
        {
            this.Step(-this.SmallChange);
        }

        private void OnTextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.CommitText();
        }

        /// <summary>
        /// Takes a typed number first, then steps from it. Rounding keeps repeated steps of 0.1
        /// from drifting; RangeBase keeps the result between Minimum and Maximum.
        /// </summary>
        private void Step(double change)
        {
            this.CommitText();
            this.Value = Math.Round(this.Value + change, 6);
        }

        /// <summary>
        /// Sets the value from the text when the user has changed it to a number; otherwise, or
        /// when the value does not change (for example a number past Maximum when the value is
        /// already Maximum), the text shows the value again. Unchanged text is not taken, since it
        /// holds the value rounded to two decimals.
        /// </summary>
        private void CommitText()
        {
            if (this._textBox == null)
            {
                return;
            }

            double typed;
            if (this._textBox.Text != this.FormatValue()
                && double.TryParse(this._textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
            {
                this.Value = typed;
            }

            this.UpdateText();
        }

        private void UpdateText()
        {
            if (this._textBox != null)
            {
                this._textBox.Text = this.FormatValue();
            }
        }

        private string FormatValue()
        {
            return this.Value.ToString(DisplayFormat, CultureInfo.CurrentCulture);
        }
    }
}
