/*
 * Modal Additional Filters window that can be hidden instead of closed. Close(bool) records
 * whether the window is being closed as OK, and OnClosing asks OnClosingWindow whether a real
 * close is allowed. When it refuses, the window runs OnSetFilters for an OK close or
 * OnCancelFilters otherwise, and then hides. ShowDialog reports true whenever the last close was
 * OK.
 */
using System.Windows.Controls;

using VALNEVIK.Brivodex.RF.API.Reports;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Base;
using VALNEVIK.Brivodex.RF.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    public abstract class CustomWindowBase : VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Base.CustomWindow
    {
        public bool IsCancelingWindow = true; // Need to distinguish whether this window is for canceling or not.
        public delegate bool OnClosingWindowDelegate();
        public OnClosingWindowDelegate OnClosingWindow;

        public abstract void SetCustomControlHost(CustomControlHostBase uiCustomControlHost);

        protected CustomWindowBase()
        {
            Title = "Additional Filters";
            Topmost = true;
            ShowInTaskbar = false;
            ResizeMode = System.Windows.ResizeMode.NoResize;

            Width = 400;
            Height = 300;
        }

        public void Close()
        {
            Close(false);
        }

        private bool _isDialogClosedOk = false;
        public bool? ShowDialog()
        {
            // The flag is reset so that an OK from an earlier showing does not carry over.
            _isDialogClosedOk = false;
            bool? result = base.ShowDialog();

            if (!_isDialogClosedOk) return result;
            return true;
        }

        public delegate bool OnSetFiltersDeletegate();
        public OnSetFiltersDeletegate OnSetFilters;

        public delegate void OnCancelFiltersDeletegate();
        public OnCancelFiltersDeletegate OnCancelFilters;

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (OnClosingWindow != null)
            {
                // OnClosingWindow returning false cancels the real close; with no handler the
                // window closes normally.
                e.Cancel = !OnClosingWindow();
                if (e.Cancel)
                {
                    if (_isDialogClosedOk)
                    {
                        if (OnSetFilters != null)
                        {
                            // When OnSetFilters fails, the OK flag is cleared and the window stays
                            // visible, because the method returns before Hide.
                            if (!OnSetFilters()) { _isDialogClosedOk = false; return; }
                        }
                    }
                    else
                    {
                        if (OnCancelFilters != null)
                        {
                            OnCancelFilters();
                        }
                    }
                    this.Hide();
                    return;
                }
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Close() passes false, so a plain close counts as a cancel.
        /// </summary>
        protected void Close(bool isOk)
        {
            _isDialogClosedOk = isOk;
            base.Close();
        }
    }
}
