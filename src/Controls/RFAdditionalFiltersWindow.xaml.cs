/*
 * Hosts a filter control inside a placeholder panel and grows the window so the control's current
 * tab fits. Each tab's default size is measured once, the first time that tab is shown, and cached
 * on its tab info. A resize follows every filter view change and the first render after the window
 * becomes visible. SetCustomControlHost must run before the window is first shown, because the
 * render path reads the host.
 */
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters;
using VALNEVIK.Brivodex.RF.Utilities;
using System.Windows;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public partial class RFAdditionalFiltersWindow : CustomWindow
    {
        /// <summary>
        /// Set when the window becomes visible and cleared by the next OnRender, so the resize runs
        /// once the layout exists.
        /// </summary>
        private bool JustPop;
        private CustomControlHostBase UICustomControlHost;

        public RFAdditionalFiltersWindow()
        {
            InitializeComponent();
            IsVisibleChanged += OnIsVisibleChanged;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == false)
                return;

            JustPop = true;

            // Forces a render pass when going from hidden to visible, so the pending resize is not
            // left waiting.
            if (e.OldValue != null && (bool)e.OldValue == false)
                InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (JustPop)
            {
                JustPop = false;
                OnAdditionalFilterViewChanged(this, null);
            }

            base.OnRender(drawingContext);
        }

        public override void SetCustomControlHost(CustomControlHostBase uiCustomControlHost)
        {
            // Replaces any previously hosted control, so the placeholder holds at most one child.
            if (uiCustomControlHostPlaceHolder.Children.Count > 0)
                uiCustomControlHostPlaceHolder.Children.Clear();

            UICustomControlHost = uiCustomControlHost;
            uiCustomControlHostPlaceHolder.Children.Add(UICustomControlHost);
            UICustomControlHost.CustomControl.AdditionalFilterViewChanged += OnAdditionalFilterViewChanged;
        }

        private void OnAdditionalFilterViewChanged(object sender, AdditionalFilterViewChangedRoutedEventArgs e)
        {
            var tabContentInfo = UICustomControlHost.CustomControl.CurrentTabContentInfo;
            
            // Measured only once per tab, so later resizes reuse that first size even if the
            // content changes.
            if (tabContentInfo.DefaultSizeDetermined == false)
            {
                tabContentInfo.DefaultSize = UICustomControlHost.GetUIUsableSize();
                tabContentInfo.DefaultSizeDetermined = true;
            }

            Resizing(tabContentInfo.DefaultSize);
        }     

        /// <summary>
        /// Only grows the window, by the amount the control exceeds the placeholder. For example, a
        /// placeholder width of 300, a control width of 400 and a window width of 500 give a new
        /// width of 600. A zero placeholder size skips that dimension.
        /// </summary>
        private void Resizing(Size sizeCustomControlHost)
        {
            var sizePlaceHolder = uiCustomControlHostPlaceHolder.GetUIUsableSize();
            var sizeWindow      = this.GetUIUsableSize();
            var chgInWidth      = 0d;

            if (sizePlaceHolder.Width > 0 && sizePlaceHolder.Width < sizeCustomControlHost.Width)
            {
                chgInWidth = sizeCustomControlHost.Width - sizePlaceHolder.Width;
                Width      = sizeWindow.Width + chgInWidth;
            }

            if (sizePlaceHolder.Height > 0 && sizePlaceHolder.Height < sizeCustomControlHost.Height)
            {
                chgInWidth = sizeCustomControlHost.Height - sizePlaceHolder.Height;
                Height     = sizeWindow.Height + chgInWidth;
            }
        }
        
        /// <summary>
        /// OK closes with isOk set to true; Cancel uses the default Close.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e) => Close(isOk: true);

        private void btnCancel_Click(object sender, RoutedEventArgs e) => Close();
    }
}
