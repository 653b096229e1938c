/*
 * A borderless popup body that shows a title, a message and an optional footer, styled by
 * RFPopupType, and hosts itself in a WPF Popup it creates on first open. It takes Popup's
 * placement, offset and IsOpen properties through AddOwner and hands itself to
 * Popup.CreateRootPopup, so values set on this control position and open the real popup. Each open
 * runs PreShowing, which, after a PlacementTarget change, subscribes to the target's window so the
 * popup closes when that window is deactivated. MeasureOverride sizes the control from its three
 * text blocks.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

using VALNEVIK.Brivodex.RF.Utilities;
using VALNEVIK.Brivodex.RF.Resources.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for RFBlinkyPopup.xaml
    /// </summary>
    public partial class RFBlinkyPopup : UserControl
    {
        #region Member Fields

        /// <summary>
        /// AddOwner reuses Popup's own properties, so the Popup made by CreateRootPopup can follow
        /// the same-named properties on this control.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty = System.Windows.Controls.Primitives.Popup.PlacementProperty.AddOwner(typeof(RFBlinkyPopup));
        /// <summary>
        /// A new target clears PlacementTargetChangedHandled, so the next open hooks window
        /// activation for that target.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty = System.Windows.Controls.Primitives.Popup.PlacementTargetProperty.AddOwner(typeof(RFBlinkyPopup),new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPlacementTargetChanged));
        public static readonly DependencyProperty PlacementRectangleProperty = System.Windows.Controls.Primitives.Popup.PlacementRectangleProperty.AddOwner(typeof(RFBlinkyPopup));
        public static readonly DependencyProperty HorizontalOffsetProperty = System.Windows.Controls.Primitives.Popup.HorizontalOffsetProperty.AddOwner(typeof(RFBlinkyPopup));
        public static readonly DependencyProperty VerticalOffsetProperty = System.Windows.Controls.Primitives.Popup.VerticalOffsetProperty.AddOwner(typeof(RFBlinkyPopup));
        /// <summary>
        /// Becoming true runs OnIsOpenChanged; IsOpen and PlacementTarget both bind two-way by
        /// default.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = System.Windows.Controls.Primitives.Popup.IsOpenProperty.AddOwner(typeof(RFBlinkyPopup), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        /// <summary>
        /// Title, Message and FooterMessage push values into their text blocks through change
        /// callbacks; the shared coerce callback returns each value unchanged.
        /// </summary>
        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(RFBlinkyPopup), new FrameworkPropertyMetadata(String.Empty, new PropertyChangedCallback(OnTitleChanged), new CoerceValueCallback(OnCoercePopupProperty)));
        public static DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(RFBlinkyPopup), new FrameworkPropertyMetadata(String.Empty, new PropertyChangedCallback(OnMessageChanged), new CoerceValueCallback(OnCoercePopupProperty)));
        public static DependencyProperty FooterMessageProperty = DependencyProperty.Register("FooterMessage", typeof(string), typeof(RFBlinkyPopup), new FrameworkPropertyMetadata(String.Empty, new PropertyChangedCallback(OnFooterMessageChanged), new CoerceValueCallback(OnCoercePopupProperty)));
        /// <summary>
        /// The default Popup raises no change callback, so code sets no background style or close
        /// image until PopupType is assigned.
        /// </summary>
        public static DependencyProperty PopupTypeProperty = DependencyProperty.Register("PopupType", typeof(RFPopupType), typeof(RFBlinkyPopup), new FrameworkPropertyMetadata(RFPopupType.Popup, new PropertyChangedCallback(OnTooltipTypeChanged), new CoerceValueCallback(OnCoercePopupProperty)));

        #endregion

        public RFBlinkyPopup()
        {
            InitializeComponent();
            // Keeps IsOpen in step with this control's visibility, so IsOpen follows when the
            // content is shown or hidden.
            this.IsVisibleChanged += OnIsVisibleChanged;
        }
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newVal = (bool)e.NewValue;
            this.IsOpen = newVal;
        }

        #region Public Properties

        public System.Windows.Controls.Primitives.PlacementMode Placement
        {
            get { return (System.Windows.Controls.Primitives.PlacementMode)this.GetValue(PlacementProperty); }
            set { this.SetValue(PlacementProperty, value); }
        }

        private static void OnPlacementTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RFBlinkyPopup)d).PlacementTargetChangedHandled = false;
        }
        public UIElement PlacementTarget
        {
            get { return (UIElement)this.GetValue(PlacementTargetProperty); }
            set { this.SetValue(PlacementTargetProperty, value); }
        }

        public Rect PlacementRectangle
        {
            get { return (Rect)this.GetValue(PlacementRectangleProperty); }
            set { this.SetValue(PlacementRectangleProperty, value); }
        }

        public double HorizontalOffset
        {
            get { return (double)this.GetValue(HorizontalOffsetProperty); }
            set { this.SetValue(HorizontalOffsetProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double)this.GetValue(VerticalOffsetProperty); }
            set { this.SetValue(VerticalOffsetProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)this.GetValue(IsOpenProperty); }
            set { this.SetValue(IsOpenProperty, value); }
        }
        
        /// <summary>
        /// Only opening does work: the hosting Popup is made on the first true, and PreShowing runs
        /// on every true; closing needs nothing here.
        /// </summary>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RFBlinkyPopup control = (RFBlinkyPopup)d;
            if((bool)e.NewValue)
            {
                if(control.PopupObj == null)
                    control.HookupParentPopup();
                control.PreShowing();
            }
        }
        /// <summary>
        /// AllowsTransparency lets transparent parts of the content show through instead of a solid
        /// backdrop; CreateRootPopup makes this control the popup's child.
        /// </summary>
        private void HookupParentPopup()
        {
            PopupObj = new System.Windows.Controls.Primitives.Popup();
            PopupObj.AllowsTransparency = true;
            
            System.Windows.Controls.Primitives.Popup.CreateRootPopup(PopupObj, this);
        }
        public string Title
        {
            get
            {
                // A null value reads back as an empty string; Message and FooterMessage do the
                // same.
                var v = this.GetValue(TitleProperty);
                if( v == null) return string.Empty;
                return v.ToString();
            }
            set { this.SetValue(TitleProperty, value);}
        }

        public string Message
        {
            get
            {
                var v = this.GetValue(MessageProperty);
                if (v == null) return string.Empty;
                return v.ToString();
            }
            set { this.SetValue(MessageProperty, value);}
        }

        public string FooterMessage
        {
            get
            {
                var v = this.GetValue(FooterMessageProperty);
                if (v == null) return string.Empty;
                return v.ToString();
            }
            set { this.SetValue(FooterMessageProperty, value);}
        }

        public RFPopupType PopupType
        {
            get { return (RFPopupType)this.GetValue(PopupTypeProperty); }
            set { this.SetValue(PopupTypeProperty, value);}
        }

        #endregion

        #region Private Methods

        private static object OnCoercePopupProperty(DependencyObject dObj, object o )
        {
            return o;
        }

        private static void OnTitleChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            // A null new value is skipped, so tbTitle keeps its previous text; OnMessageChanged
            // treats the message the same way.
            if (dObj != null && dObj is RFBlinkyPopup && e.NewValue != null)
            {
                (dObj as RFBlinkyPopup).tbTitle.Text = e.NewValue.ToString();
            }
        }

        private static void OnMessageChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            if (dObj != null && dObj is RFBlinkyPopup && e.NewValue != null)
            {
                (dObj as RFBlinkyPopup).tbContentText.Text = e.NewValue.ToString();
            }
        }

        private static void OnFooterMessageChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            // Unlike title and message, null is written through here, and a null or empty footer
            // collapses tbFooter so it adds no height in MeasureOverride.
            if (dObj != null && dObj is RFBlinkyPopup)
            {
                RFBlinkyPopup blinkyPopup = (dObj as RFBlinkyPopup);
                blinkyPopup.tbFooter.Text = e.NewValue as string;
                
                
                if (string.IsNullOrEmpty(e.NewValue as string))
                {
                    blinkyPopup.tbFooter.Visibility = Visibility.Collapsed;
                }
                else
                {
                    blinkyPopup.tbFooter.Visibility = Visibility.Visible;
                }
            }
        }

        private static void OnTooltipTypeChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            if (dObj != null && dObj is RFBlinkyPopup && e.NewValue != null)
            {
                RFBlinkyPopup tooltipPopup = (dObj as RFBlinkyPopup);

                

                string styleResourceString = null;
                string imageUri = null;

                // The property already holds the new value here. Warning and Information get their
                // own style and close image, while Error, Popup and any other value fall to the
                // error look.
                switch (tooltipPopup.PopupType)
                {
                    case RFPopupType.Warning:
                        styleResourceString = "WarningTooltipBackground";
                        imageUri = "Images/close_yellow.png";
                        break;
                    case RFPopupType.Information:
                        styleResourceString = "InformationTooltipBackground";
                        imageUri = "Images/close_blue.png";
                        break;
                    default:
                        styleResourceString = "ErrorTooltipBackground";
                        imageUri = "Images/close_red.png";
                        break;
                }

                // The style is looked up in this control's own Resources under the key chosen
                // above.
                tooltipPopup.grdBackground.Style = tooltipPopup.Resources[styleResourceString] as Style;
                tooltipPopup.imgClose.ImageSource = ImageUtil.Instance.GetImage(imageUri);

                
            }
        }

        /// <summary>
        /// Sizes the close rectangle and its hover background to the cvClose canvas; it runs from
        /// the first OnRender, once the XAML parts exist.
        /// </summary>
        private void InitializeOnFirstRender()
        {
            //adjust the width/height of the cancel button;
            this.rectClose.Height = cvClose.Height;
            this.rectClose.Width = cvClose.Width;
            rectCloseBg.Height = rectClose.Height;
            rectCloseBg.Width = rectClose.Width;

            var penStroke = new System.Windows.Media.Pen(rectCloseBg.Stroke, rectCloseBg.StrokeThickness);

            System.Windows.Rect bounds = rectCloseBg.RenderedGeometry.GetRenderBounds(penStroke);

            bounds.Inflate(2,2);
        }

        #endregion

        #region Event Handling Methods

        bool IsInitializeOnFirstRenderDone = false;
        /// <summary>
        /// The flag limits the setup to the first render; later renders go straight to the base.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!IsInitializeOnFirstRenderDone)
            {
                IsInitializeOnFirstRenderDone = true;
                InitializeOnFirstRender();
            }
            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Fills the close button's hover background with a colour picked by PopupType, using the
        /// same three-way split as OnTooltipTypeChanged; MouseLeave hides it again.
        /// </summary>
        private void imgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            var color = Colors.Black;

            switch(PopupType)
            {
                case RFPopupType.Warning:
                    color = Color.FromRgb(247, 147, 30);
                    break;
                case RFPopupType.Information:
                    color = Color.FromRgb(0, 113, 188);
                    break;
                default:
                    color = Color.FromRgb(139, 39, 45);
                    break;
            }
            
            rectCloseBg.Fill = new SolidColorBrush(color);
            rectCloseBg.Visibility = System.Windows.Visibility.Visible;
        }

        private void imgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            rectCloseBg.Visibility = System.Windows.Visibility.Hidden;
        }

        private void rectClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting IsOpen to false closes the hosting popup.
            IsOpen = false;
        }
        #endregion Event Handling Methods

        /// <summary>
        /// Override the MeasureOverride so that we include measurement values of the Title,
        /// description and footer.
        /// </summary>
        /// <param name="constraint">Constraint size value</param>
        /// <returns>Total measurement of the control (desired drawing size).</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // The size starts empty, so only the text sizes make it up, not the constraint
            Size size = new Size();
            Size childSize = AdjustSize(tbTitle);

            // Add and GetMax pass both values through AutoFix, so a NaN or infinite child size
            // counts as 0.
            size.Height = Add(size.Height, childSize.Height);
            size.Width = GetMax(size.Width, childSize.Width);

            childSize = AdjustSize(tbContentText);

            size.Height = Add(size.Height, childSize.Height);
            size.Width = GetMax(size.Width, childSize.Width);

            childSize = AdjustSize(tbFooter);

            size.Height = Add(size.Height, childSize.Height);
            size.Width = GetMax(size.Width, childSize.Width);
            
            // Height is the plain sum and width is the widest block plus the border's left margin
            // plus 20. For example, a title of 20 by 100, a message of 40 by 180 and a collapsed
            // footer of 0 by 0, with a margin of 10, give 60 high and 210 wide.
            size.Width = size.Width + roundedBorder.Margin.Left + 20;
            
            return size;
        }

        /// <summary>
        /// Adjusts the size of the specified framework element.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns></returns>
        private Size AdjustSize(UIElement child)
        {
            // Initially, measure the size using it's original order and infinite space
            Size size = new Size(double.PositiveInfinity, double.PositiveInfinity);

            // With unlimited space, DesiredSize is the child's natural size rather than one
            // limited by this control's constraint; a collapsed child reports 0 by 0.
            child.Measure(size);
            size.Height = child.DesiredSize.Height;
            size.Width = child.DesiredSize.Width;

            return size;
        }

        private double GetMax(double value1, double value2)
        {
            value1 = AutoFix(value1);
            value2 = AutoFix(value2);
            // AutoFix has already replaced NaN, so CompareTo gives a plain ordering; equal values
            // return value1.
            if (value1.CompareTo(value2) < 0)
                return value2;

            return value1;
        }

        private double Add(double value1, double value2)
        {
            value1 = AutoFix(value1);
            value2 = AutoFix(value2);
            return value1 + value2;
        }

        /// <summary>
        /// NaN and infinity count as 0, so an unbounded size adds nothing to the sum.
        /// </summary>
        private double AutoFix(double value)
        {
            //do a sanity check
            if (value.Equals(double.NaN) || double.IsInfinity(value))
                return 0;

            // value.Equals(double.NaN) is true for NaN even though == with NaN never is, which is
            // why the check above catches it.
            return value;
        }
        #region Shenanigans
        private System.Windows.Controls.Primitives.Popup PopupObj;
        private void HandlePlacementTargetChanged()
        {
            // A null or non-FrameworkElement target is marked handled without hooking a window; a
            // FrameworkElement that isn't loaded returns before the flag is set, so the next open
            // tries again.
            if (PlacementTarget != null && PlacementTarget is System.Windows.FrameworkElement)
            {
                if ((PlacementTarget as System.Windows.FrameworkElement).IsLoaded)
                {
                    // Finds the target's enclosing Window; AttachWindowIsActiveEvent accepts null
                    // and then only drops the old subscription.
                    var Win = VisualTreeHelperEx.GetParentByType<System.Windows.Window>(PlacementTarget);
                    AttachWindowIsActiveEvent(Win);
                }
                else
                {
                    return;
                }
            }
            PlacementTargetChangedHandled = true;
        }
        //rarely modified but we need to detect the window activation and not open the help popup in those scenario
        private void AttachWindowIsActiveEvent(System.Windows.Window win)
        {
            // Unsubscribes the previously hooked window first, so at most one window's activation
            // events reach this popup.
            if (HookingOnWindow != null)
            {
                HookingOnWindow.Activated -= OnWindowIsActiveChangedEH;
                HookingOnWindow.Deactivated -= OnWindowIsActiveChangedEH;
            }
            HookingOnWindow = win;

            if (HookingOnWindow != null)
            {
                HookingOnWindow.Activated += OnWindowIsActiveChangedEH;
                HookingOnWindow.Deactivated += OnWindowIsActiveChangedEH;
            }
        }

        System.Windows.Window HookingOnWindow;
        System.EventHandler _OnWindowIsActiveChangedEH;
        /// <summary>
        /// Created on first read and reused, so each subscribe and unsubscribe uses the same
        /// delegate instance.
        /// </summary>
        System.EventHandler OnWindowIsActiveChangedEH
        {
            get
            {
                if(_OnWindowIsActiveChangedEH == null)
                {
                    _OnWindowIsActiveChangedEH = new System.EventHandler(OnWindowIsActiveChanged);
                }
                return _OnWindowIsActiveChangedEH;
            }
            set { _OnWindowIsActiveChangedEH = value; }
        }

        /// <summary>
        /// Starts true, so no window is hooked until PlacementTarget has been set at least once.
        /// </summary>
        bool PlacementTargetChangedHandled = true;
        /// <summary>
        /// Acts only while open: Deactivated closes the popup, while Activated leaves it open
        /// because the window is then active.
        /// </summary>
        private void OnWindowIsActiveChanged(object sender, System.EventArgs e)
        {
            if (!IsOpen)
                return;
            var win = sender as System.Windows.Window;
            if (win == null)
                return;
            IsOpen = win.IsActive;
        }

        /// <summary>
        /// Runs from OnIsOpenChanged on each open, so hooking for a new PlacementTarget waits until
        /// the target may be loaded.
        /// </summary>
        private void PreShowing()
        {
            if (!PlacementTargetChangedHandled)
            {
                HandlePlacementTargetChanged();
            }
        }
        #endregion
    }
}
