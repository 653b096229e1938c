/*
 * Extends the WPF date picker with a bubbling DateChanged routed event, a way to set the date
 * silently, and select-all behaviour for its text box. Each change of the selected date raises
 * DateChanged unless ChangeDateWithEventSuppressed has set the suppress flag around its own
 * assignment. After the template is applied, the inner text box's focus, key and mouse handlers
 * share the _selectAll flag. The first mouse-up after gaining focus selects the whole text, and
 * any key press before it cancels that. On focus loss, typed text is parsed into SelectedDate
 * before ValidateOnLostFocus runs.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    public class RFDatePicker : DatePicker, IRFControl
    {
        private bool _selectAll;
        private bool _suppressDateChanged;
        public static readonly RoutedEvent DateChangedRoutedEvent = EventManager.RegisterRoutedEvent("DateChanged", RoutingStrategy.Bubble, typeof(DateChangedRoutedEventHandler), typeof(RFDatePicker));

        public RFDatePicker.ValidateDelegate ValidateOnLostFocus;
        public string RFControlId { get; set; }

        public event DateChangedRoutedEventHandler DateChanged
        {
            add { this.AddHandler(RFDatePicker.DateChangedRoutedEvent, value); }
            remove { this.RemoveHandler(RFDatePicker.DateChangedRoutedEvent, value); }
        }

        /// <summary>
        /// Builds the args from the first removed item and the first added item, and uses the
        /// current SelectedDate when nothing was added. OldDate is filled only when an item was
        /// removed. Moving from 1 May to 2 May gives OldDate 1 May and Date 2 May, while a first
        /// selection gives only Date.
        /// </summary>
        protected void RaiseDateChangedRoutedEvent(SelectionChangedEventArgs e)
        {
            var removedItem = false;
            DateTime? remove = null;
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                remove = e.RemovedItems[0] as DateTime?;
                removedItem = true;
            }
            DateTime? add;
            if (e.AddedItems != null && e.AddedItems.Count > 0)
                add = e.AddedItems[0] as DateTime?;
            else
                add = this.SelectedDate;
            // Falls back to this control when the selection args carry no source.
            object source = e.Source ?? this;
            var args = removedItem ? new DateChangedRoutedEventArgs(RFDatePicker.DateChangedRoutedEvent, source, remove, add) : new DateChangedRoutedEventArgs(RFDatePicker.DateChangedRoutedEvent, source, add);
            this.RaiseEvent(args);
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            if (!this._suppressDateChanged)
                this.RaiseDateChangedRoutedEvent(e);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
             _datePickerTextBox = this.Template.FindName("PART_TextBox", this) as DatePickerTextBox;
            if (_datePickerTextBox != null)
            {
                _datePickerTextBox.LostFocus += this.OnDatePickerTextBoxLostFocus;
                _datePickerTextBox.GotFocus += this.OnDatePickerTextBoxGotFocus;
                _datePickerTextBox.PreviewKeyDown += this.OnDatePickerTextBoxPreviewKeyDown;
                // Registered with handledEventsToo, so the mouse-up still arrives after the text
                // box has already handled it.
                _datePickerTextBox.AddHandler(UIElement.MouseLeftButtonUpEvent, (new MouseButtonEventHandler(this.OnDatePickerTextBoxMouseUp)), true);
            }

            this.BorderThickness = new Thickness(1);
            this.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 169, 169, 169));
        }

        private void OnDatePickerTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            this._selectAll = false;
        }

        private void OnDatePickerTextBoxMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this._selectAll)
            {
                this._datePickerTextBox.SelectAll();
                this._selectAll = false;
            }
        }

        private void OnDatePickerTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            this._selectAll = true;
        }

        private void OnDatePickerTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            this._selectAll = false;
            // Typed text is committed on focus loss. Text that does not parse leaves SelectedDate
            // unchanged. The caller's ValidateOnLostFocus then runs on the committed date.
            this.SetDateFormText();
            this.ValidateOnLostFocus?.Invoke();
        }

        private void SetDateFormText()
        {
            // Parsing uses the current culture's date formats.
            if (DateTime.TryParse(this.Text, out var selected))
                this.SelectedDate = selected;
        }

        public void ChangeDateWithEventSuppressed(DateTime? date)
        {
            // OnSelectedDateChanged reads the flag synchronously during the assignment, so
            // clearing it right after lets later changes raise DateChanged again.
            this._suppressDateChanged = true;
            this.SelectedDate = date;
            this._suppressDateChanged = false;
        }
        public new DateTime? SelectedDate
        {
            set => base.SelectedDate = value;
            get => base.SelectedDate;
        }

        public void ValidateText()
        {
            this.SetDateFormText();
        }
        public delegate bool ValidateDelegate();
        private DatePickerTextBox _datePickerTextBox;

    }
}
