/*
 * Backs a XAML tooltip with title, content and footer text, plus a type that picks its background.
 * Each dependency property's change callback copies the new value into a named element of the
 * XAML. The constructor runs InitializeComponent first, which creates those elements. When loaded
 * with both title and content empty, the control removes the tooltip from its placement target and
 * hides itself.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for RFTooltip.xaml
    /// </summary>
    public partial class RFTooltip : UserControl
    {
        /// <summary>
        /// Registered defaults are empty strings, so the callbacks run only once a value differs
        /// from empty, and until then the XAML elements keep their initial text.
        /// </summary>
        public static DependencyProperty TooltipTitleProperty = DependencyProperty.Register("TooltipTitle", typeof(string), typeof(RFTooltip), new FrameworkPropertyMetadata(string.Empty, OnTooltipTitleChanged, OnCoerceToolTipProperty));
        public static DependencyProperty TooltipContentProperty = DependencyProperty.Register("TooltipContent", typeof(string), typeof(RFTooltip), new FrameworkPropertyMetadata(string.Empty, OnTooltipContentChanged, OnCoerceToolTipProperty));
        public static DependencyProperty TooltipFooterProperty = DependencyProperty.Register("TooltipFooter", typeof(string), typeof(RFTooltip), new FrameworkPropertyMetadata(string.Empty, OnTooltipFooterChanged, OnCoerceToolTipProperty));
        public static DependencyProperty TooltipTypeProperty = DependencyProperty.Register("TooltipType", typeof(RFTooltipType), typeof(RFTooltip), new FrameworkPropertyMetadata(RFTooltipType.Tooltip, OnTooltipTypeChanged, OnCoerceToolTipProperty));

        public RFTooltip()
        {
            this.InitializeComponent();
            this.Loaded += this.RFTooltip_Loaded;
        }

        void RFTooltip_Loaded(object sender, RoutedEventArgs e)
        {
            // A non-empty title or a non-empty content is enough to keep the tooltip.
            if (!string.IsNullOrEmpty(TooltipTitle) || !string.IsNullOrEmpty(TooltipContent))
                return;

            // Clearing the placement target's ToolTip stops it from opening this empty tooltip.
            // When no ToolTip ancestor is found, the control is still hidden.
            var toolTip = GetToolTipParent();
            if (toolTip != null && toolTip.PlacementTarget != null)
            {
                var fElem = toolTip.PlacementTarget as FrameworkElement;
                if (fElem != null)
                    fElem.ToolTip = null;
            }

            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Climbs visual parents until it reaches a ToolTip or the root, and returns null when none
        /// is found.
        /// </summary>
        private ToolTip GetToolTipParent()
        {
            var parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is ToolTip))
                parent = VisualTreeHelper.GetParent(parent);

            return parent as ToolTip;
        }

        #region Dependency Properties

        public string TooltipTitle
        {
            get
            {
                // A null stored value reads as an empty string, so this getter never returns null.
                var value = this.GetValue(RFTooltip.TooltipTitleProperty);
                if (value == null)
                    return string.Empty;

                return value.ToString();
            }
            set { this.SetValue(RFTooltip.TooltipTitleProperty, value); }
        }

        public string TooltipContent
        {
            get
            {
                var value = this.GetValue(RFTooltip.TooltipContentProperty);
                if (value == null)
                    return string.Empty;

                return value.ToString();
            }
            set { this.SetValue(RFTooltip.TooltipContentProperty, value); }
        }

        public string TooltipFooter
        {
            get
            {
                var value = this.GetValue(RFTooltip.TooltipFooterProperty);
                if (value == null)
                    return string.Empty;

                return value.ToString();
            }
            set { this.SetValue(RFTooltip.TooltipFooterProperty, value); }
        }

        public RFTooltipType TooltipType
        {
            get { return (RFTooltipType)this.GetValue(RFTooltip.TooltipTypeProperty); }
            set { this.SetValue(RFTooltip.TooltipTypeProperty, value); }
        }

        #endregion

        #region Event handlers
        private static object OnCoerceToolTipProperty(DependencyObject dObj, object o)
        {
            return o;
        }

        private static void OnTooltipTitleChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            // Null new values are ignored, so setting null leaves the shown text as it was while
            // the getter reads empty.
            if (dObj == null || !(dObj is RFTooltip) || e.NewValue == null)
                return;

            var ctrl = dObj as RFTooltip;
            ctrl.Title.Text = e.NewValue.ToString();
        }

        private static void OnTooltipContentChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            if (dObj == null || !(dObj is RFTooltip) || e.NewValue == null)
                return;

            var ctrl = dObj as RFTooltip;
            ctrl.ContentText.Text = e.NewValue.ToString();

        }

        private static void OnTooltipFooterChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            if (dObj == null || !(dObj is RFTooltip) || e.NewValue == null)
                return;

            var ctrl = dObj as RFTooltip;
            ctrl.Footer.Text = e.NewValue.ToString();
            // An empty footer collapses the footer element so it takes no space; any other text
            // makes it visible.
            if (string.IsNullOrEmpty(e.NewValue.ToString()))
                ctrl.Footer.Visibility = Visibility.Collapsed;
            else
                ctrl.Footer.Visibility = Visibility.Visible;
        }

        private static void OnTooltipTypeChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            if (dObj == null || !(dObj is RFTooltip) || e.NewValue == null)
                return;

            var ctrl = dObj as RFTooltip;
            // Reads the property back instead of e.NewValue, and both hold the new type here.
            // Error picks the ErrorTooltipBackground style from the control's resources, and any
            // other type picks TooltipBackground.
            if (ctrl.TooltipType == RFTooltipType.Error)
            {
                var errorBackground = ctrl.Resources["ErrorTooltipBackground"] as Style;
                ctrl.grdBackground.Style = errorBackground;
            }
            else
            {
                var tooltipBackground = ctrl.Resources["TooltipBackground"] as Style;
                ctrl.grdBackground.Style = tooltipBackground;
            }

        }
        #endregion
    }
}
