namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using global::Fluent;
    using System.Windows;
    using System.Windows.Controls;
    using TextBox = System.Windows.Controls.TextBox;

    /// <summary>
    /// RF spinner class.
    /// </summary>
    public class RFSpinner : Spinner
    {
        #region constructors.

        /// <summary>
        /// Constructor.
        /// </summary>
        public RFSpinner()
        {
            // Picks up the base Spinner style, since this subclass has no default style.
            this.SetResourceReference(StyleProperty, typeof(Spinner));
            this.ValueChanged += RFSpinner_ValueChanged;
            // The range is 0 to 100 in centimetres, roughly 0 to 3780 px at 96 px per inch.
            this.Maximum = 100;
            this.Minimum = 0;
        }

        #endregion // End constructors

        #region Event handler

        /// <summary>
        /// Event raised when value is changed.
        /// </summary>
        /// <param name="sender">Object source.</param>
        /// <param name="e">Event arg.</param>
        private void RFSpinner_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The spinner does nothing unless a command is set and accepts the new value.
            if (this.Command == null || !this.Command.CanExecute(e.NewValue))
            {
                return;
            }

            if (this.PART_TextBox != null)
            {
                // Shows the text box again in case ClearSpinnerValue hid it.
                this.PART_TextBox.Visibility = Visibility.Visible;
            }

            this.Command.Execute(e.NewValue);
        }

        #endregion

        /// <summary>
        /// PART_TextBox.
        /// </summary>
        private TextBox PART_TextBox
        {
            get;
            set;
        }

        /// <summary>
        /// Method invokes when template init is over. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.Template != null)
            {
                // Stays null if the template has no part with this name; the methods that use it
                // check for null.
                this.PART_TextBox = this.Template.FindName("PART_TextBox", this) as TextBox;
            }
        }

        /// <summary>
        /// Set value for spinner. This has to be in cm.
        /// </summary>
        /// <param name="valuePX">Value in Pixel.</param>
        public void SetValue(double? valuePX)
        {
            if (valuePX.HasValue)
            {
                if (this.PART_TextBox != null)
                {
                    this.PART_TextBox.Visibility = Visibility.Visible;
                }

                //1 inch = 96 px. this doesn't consider the DPI settings.
                this.Value = (valuePX.Value * 2.54) / 96;
            }
            else
            {
                // A null input clears the display rather than setting a value.
                ClearSpinnerValue();
            }
        }

        /// <summary>
        /// Clear spinner value.
        /// </summary>
        public void ClearSpinnerValue()
        {
            if (this.PART_TextBox != null)
            {
                // With a template applied, the value is only hidden, not reset; the spinner still
                // holds its old value.
                this.PART_TextBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ClearValue(Spinner.ValueProperty);
            }
        }
    }
}
