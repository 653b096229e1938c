/*
 * An Image for the form designer that can be selected and deleted. It keeps a Mode and a print
 * option in dependency properties, and a change to either triggers a redraw through
 * InvalidateVisual. In Design mode, OnRender adds a small marker for the print options
 * OnFirstPageOnly and Exclude. A SizeChanged handler keeps the image within its parent's rendered
 * size. A cached context menu item switches between uniform and fill stretching.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [Serialization.RFComponentSerializerProvider(typeof(RFImageSerializer))]
    public class RFImage : Image, IDesignComponent, ISelectableComponent, IRFControl, IFormControl, ISnapableControl, IRFContextMenuProvider
    {
        public RFImage()
        {
            var s = ResourcesFactory.GetStyle(this);
            this.SetValue(StyleProperty, s);
            CanDelete = true;
            // Subscribed once per instance; the handler clamps the size after every layout change.
            SizeChanged += RFImage_SizeChanged;
        }

        #region IDesignComponent Members

        public bool CanDesign
        {
            get { return true; }
        }

        public bool CanDelete { get; set; }

        #endregion

        #region ISelectableComponent Members

        public bool CanSelect
        {
            get { return true; }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(ControlsUtility<RFImage>.IsSelectedProperty); }
            set { SetValue(ControlsUtility<RFImage>.IsSelectedProperty, value); }
        }

        public string RFControlId { get; set; }

        #endregion

        #region Mode property

        /// <summary>
        /// Defaults to Design, so a new image shows print-option markers until its Mode is changed.
        /// </summary>
        public static DependencyProperty ModeProperty =
           DependencyProperty.Register(
           "Mode",
           typeof(ViewMode),
           typeof(RFImage),
           new PropertyMetadata(ViewMode.Design, OnModePropertyChanged, OnCoerceMode));

        public ViewMode Mode
        {
            get { return (ViewMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        private static void OnModePropertyChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            (dObj as RFImage)?.InvalidateVisual();
        }

        private static object OnCoerceMode(DependencyObject dObj, object obj)
        {
            return obj;
        }

        #endregion


        #region FormControlPrintOption

        /// <summary>
        /// Defaults to OnAllPages, for which OnRender draws no marker.
        /// </summary>
        public static DependencyProperty FormControlPrintOptionProperty =
           DependencyProperty.Register(
           "FormControlPrintOption",
           typeof(FormControlPrintOption),
           typeof(RFImage),
           new PropertyMetadata(FormControlPrintOption.OnAllPages, OnFormControlPrintOptionChanged, OnCoerceFormControlPrintOption));

        public FormControlPrintOption FormControlPrintOption
        {
            get { return (FormControlPrintOption)GetValue(FormControlPrintOptionProperty); }
            set { SetValue(FormControlPrintOptionProperty, value); }
        }

        public virtual void OnPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnFormControlPrintOptionChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            RFImage obj = dObj as RFImage;
            if (obj != null)
            {
                obj.InvalidateVisual();
            }
        }

        private static object OnCoerceFormControlPrintOption(DependencyObject dObj, object obj)
        {
            return obj;
        }

        #endregion

        #region Screen rendering

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Markers appear only in Design mode, and only for the two options handled below;
            // other values draw just the image.
            if (Mode == ViewMode.Design)
            {
                switch (FormControlPrintOption)
                {
                    case FormControlPrintOption.OnFirstPageOnly:
                        var providedImageSource1 = FormControlUtil.GetImage(FormControlPrintOption.OnFirstPageOnly);
                        // The 12×12 marker starts one pixel left of the right edge, so it mostly
                        // lies outside the control. For example, with ActualWidth 100 it covers x
                        // from 99 to 111.
                        drawingContext.DrawImage(providedImageSource1, new Rect(ActualWidth - 1, 0, 12, 12));
                        break;
                    case FormControlPrintOption.Exclude:
                        var providedImageSource2 = FormControlUtil.GetImage(FormControlPrintOption.Exclude);
                        drawingContext.DrawImage(providedImageSource2, new Rect(ActualWidth - 1, 0, 12, 12));
                        break;
                }

            }

        }

        public bool SnapToFormGrid { get; set; }
        public double SnappingGridSizeInPx { get; set; }

        #endregion

        #region IRFContextMenuProvider implementation

        public bool HasContextMenuItems => true; 

        public bool IsStartFromRight { get; set; }

        /// <summary>
        /// Built on first access and then cached, so every later call returns the same MenuItem
        /// objects with the same handlers attached.
        /// </summary>
        public IEnumerable<MenuItem> ContextMenuItems => _contextMenuItems ?? (_contextMenuItems = CreateContextMenuItems());

        private List<MenuItem> _contextMenuItems;

        private List<MenuItem> CreateContextMenuItems()
        {
            var menuItems = new List<MenuItem>
            {
                new Fluent.MenuItem
                {
                    IsCheckable = true,
                    Header = "Lock aspect ratio",
                    IsChecked = true
                }
            };
            // The handlers are attached after IsChecked is already true, so building the list does
            // not run the Checked handler or change Stretch.
            menuItems.First().Checked += AspectRatioContextMenuItemChecked;
            menuItems.First().Unchecked += AspectRatioContextMenuItemUnchecked;
            return menuItems;
        }
        


        /// <summary>
        /// Switching to Fill pins Width and Height to the current rendered size, so the image keeps
        /// its on-screen box and its content is stretched to fill it.
        /// </summary>
        private void AspectRatioContextMenuItemUnchecked(object sender, RoutedEventArgs e)
        {
            this.Stretch = Stretch.Fill;
            this.Width = ActualWidth;
            this.Height = ActualHeight;
        }

        private void AspectRatioContextMenuItemChecked(object sender, RoutedEventArgs e)
        {
            this.Stretch = Stretch.Uniform;
        }

        private void RFImage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var parent = Parent as FrameworkElement;
            if (parent == null) return;

            // NaN means the size is automatic, so the rendered size stands in for it.
            var myWidth = double.IsNaN(Width) ? ActualWidth : Width;
            var myHeight = double.IsNaN(Height) ? ActualHeight : Height;

            // Clamps each dimension to the parent's rendered size. For example, a Width of 250
            // inside a parent 200 wide becomes 200.
            if (myWidth > parent.ActualWidth)
            {
                Width = parent.ActualWidth;
            }
            if (myHeight > parent.ActualHeight)
            {
                Height = parent.ActualHeight;
            }

            // When the image renders narrower than its requested Width, the left margin grows by
            // the gap. For example, Width 120 and ActualWidth 100 add 20 to Margin.Left, which
            // moves the image to the right.
            if (IsStartFromRight && ActualWidth < Width)
            {
                var marginCopy = Margin;
                marginCopy.Left += Width - ActualWidth;
                Margin = marginCopy;
            }
        }
        #endregion
    }
}
