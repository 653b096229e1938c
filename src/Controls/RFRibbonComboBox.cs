/*
 * Turns the Fluent ribbon combo box into a read-only editable box that jumps through its items by
 * typed prefix. On the first load it finds the inner text box, makes it read-only and screens key
 * presses. A key passes only when the text before the caret plus that key is still the start of
 * some item. Code can change the selection with SelectionChanged marked handled, read items by
 * type, and push the selected item's text into the box. On focus loss the shown text is reset to
 * the selected item's text.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
    using VALNEVIK.Brivodex.RF.Utilities;
    using VALNEVIK.Brivodex.Utilities;

    public class RFRibbonComboBox : Fluent.ComboBox, IRFControl
    {

        public string RFControlId { get; set; }
        private TextBox _editableTextBox;
        private bool _bypassSelectionChanged;
        private DateTime _timestamp = DateUtility.NowForClient.Invoke();

        public RFRibbonComboBox()
        {
            base.IsEditable = true;
            this.Loaded += RFRibbonComboBox_Loaded;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.Template.FindName("PART_ContentBorder", this) is Border border)
            {
                border.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 169, 169, 169));
            }
        }

        public void SelectText()
        {
            if (this._editableTextBox == null)
                return;
            this._editableTextBox.SelectAll();
        }

        /// <summary>
        /// Sets the bypass flag only when the item really differs, because setting the same item
        /// raises no change and a leftover flag would swallow the next user selection.
        /// </summary>
        public void ChangeSelectionWithEventSupression(object o)
        {
            var active = this.SelectedItem;
            if (active == null || !active.Equals(o))
                this._bypassSelectionChanged = true;

            this._timestamp = DateUtility.NowForClient.Invoke();
            this.SelectedItem = o;
        }

        /// <summary>
        /// Casts directly, so a selected item of another type throws; with nothing selected, the
        /// type's default is returned.
        /// </summary>
        public T GetSelectedItem<T>()
        {
            if (this.SelectedItem != null)
                return (T)this.SelectedItem;

            return default(T);
        }

        public IEnumerable<T> GetItems<T>()
        {
            var lst = new List<T>(this.Items.Count);
            foreach (var item in Items.OfType<T>())
                lst.Add(item);
            
            return lst;
        }

        public void RefreshText()
        {
            if (this._editableTextBox == null)
                return;

            this._editableTextBox.Text = this.SelectedItem == null
                ? string.Empty
                : this.SelectedItem.ToString();
        }
        
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Handled is set before the base call raises SelectionChanged, so ordinary listeners
            // skip a suppressed change. The flag is cleared every time, so it covers one change
            // only.
            e.Handled = _bypassSelectionChanged;
            _bypassSelectionChanged = false;
            base.OnSelectionChanged(e);
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewLostKeyboardFocus(e);
            // A case-insensitive mismatch resets the text to the selected item's string.
            if (this.SelectedIndex < 0 || this.SelectedItem == null)
                return;

            var selectedText = this.SelectedItem.ToString();
            if (!this.Text.Equals(selectedText, StringComparison.OrdinalIgnoreCase))
                this.Text = selectedText;
        }

        private void RFRibbonComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked at once, so the lookup and handler wiring run only on the first load.
            this.Loaded -= this.RFRibbonComboBox_Loaded;
            this._editableTextBox = VisualTreeHelperEx.GetSelfAndChildsByTypeAndName<TextBox>(this, "PART_EditableTextBox", true);
            if (this._editableTextBox == null)
                return;
            
            // Read-only stops the text box from editing itself, while its PreviewKeyDown still
            // reaches the handler below.
            this._editableTextBox.IsReadOnly = true;

            this._editableTextBox.PreviewKeyDown += this.EditableTextBox_PreviewKeyDown;
        }

        private void EditableTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Works on the text before the caret as if the key were applied to it. With "Apr" and
            // the caret at 2, Space gives "Ap " and Back gives "A".
            var newText = this._editableTextBox.Text ?? "";
            var selStart = this._editableTextBox.SelectionStart;
            newText = selStart > 0 ? newText.Substring(0, selStart) : "";
            var lastSelText = newText;
            switch (e.Key)
            {
                case Key.Back:
                    if (newText.Length > 0)
                    {
                        newText = newText.Substring(0, newText.Length - 1);
                    }
                    break;
                case Key.Space:
                    newText += " ";
                    break;
                default:
                    // Letter and digit virtual-key codes equal their uppercase characters, and
                    // number-pad digits give their digit. Codes from 0x60 up (number-pad operators,
                    // function and OEM keys) are no characters here. Codes of 32 and above that
                    // are not letters or digits are swallowed.
                    var ch = KeyInterop.VirtualKeyFromKey(e.Key);
                    if (ch >= 32)
                    {
                        var keyChar = e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 ? (char)('0' + (e.Key - Key.NumPad0)) : ch < 0x60 ? (char)ch : '\0';
                        if (char.IsLetterOrDigit(keyChar))
                        {
                            newText += keyChar.ToString();
                        }
                        else
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    break;
            }
            // A key that leaves the prefix unchanged, such as Back at the start or a code below
            // 32, is stopped.
            e.Handled = newText == lastSelText;
            if (e.Handled)
                return;
            if (newText.Length > 0)
            {
                // A non-empty prefix that no item starts with is swallowed; a matching prefix lets
                // the key pass.
                var index = FindIndexByStartingText(newText);
                if (index < 0)
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // An emptied prefix selects the box's whole current text from position 0.
                TextChanged(this._editableTextBox.Text, 0);
            }
        }

        /// <summary>
        /// Searches once around the list, starting at the selected item and wrapping past the end.
        /// With 5 items and index 3 it checks 3, 4, 0, 1, 2. It returns -1 when no item's string
        /// starts with the text (ignoring case under the current culture) and also for an empty
        /// list.
        /// </summary>
        private int FindIndexByStartingText(string text)
        {
            var idx = this.SelectedIndex;
            if (idx < 0)
                idx = 0;
            var items = this.Items;
            int cnt = items.Count;
            int lastIdx = idx + cnt;
            for (int i = idx; i < lastIdx; i++)
            {
                var nIdx = i < cnt ? i : i - cnt;
                var item = items[nIdx];
                if (item == null)
                    continue;
                var itemDescription = item.ToString();
                if (itemDescription.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                    return nIdx;
            }
            return -1;
        }

        private void TextChanged(string text, int selStart)
        {
            this._editableTextBox.Text = text;
            this._editableTextBox.SelectionStart = selStart;
            this._editableTextBox.SelectionLength = text.Length - selStart;
        }
    }
}
