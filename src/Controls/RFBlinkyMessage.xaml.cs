/*
 * Shows a small severity icon that opens an RFBlinkyPopup beside it, holding a title and message
 * for an error, warning or information notice. The Show methods set the icon, the popup title,
 * type and text, then make the control Visible and open the popup. Hide and the ReserveSpace
 * setter go through ManageHideMode, which closes the popup and sets the control to Hidden (space
 * kept) or Collapsed. The three icons are loaded once into static fields and shared by every
 * instance.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

using VALNEVIK.Brivodex.RF.Utilities;
using VALNEVIK.Brivodex.RF.Resources.Languages;
using VALNEVIK.Brivodex.RF.Resources.Utilities;
using VALNEVIK.Brivodex.API.Core.Validation;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for RFBlinkyMessage.xaml
    /// </summary>
    public partial class RFBlinkyMessage : IRFControl
    {

        #region Member Fields

        /// <summary>
        /// Created once in the constructor and anchored to imgBlinky; every Show, Hide and mouse
        /// handler drives this same instance.
        /// </summary>
        private RFBlinkyPopup BlinkyPopup;
        private static System.Windows.Media.Imaging.BitmapImage _ImgError;
        private static System.Windows.Media.Imaging.BitmapImage _ImgWarning;
        private static System.Windows.Media.Imaging.BitmapImage _ImgInfo;
        /// <summary>
        /// Picks the hidden state: true gives Hidden, which keeps the icon's layout slot, and false
        /// gives Collapsed, which frees it.
        /// </summary>
        private bool _ReserveSpace = true;

        #endregion Member Fields

        #region Constructors

        /// <summary>
        /// InitializeComponent has to run first, since InitializePopup anchors the popup to
        /// imgBlinky, which the XAML creates; ManageHideMode then applies the ReserveSpace choice
        /// unless the control is already Visible.
        /// </summary>
        public RFBlinkyMessage()
        {
            //initialize component
            InitializeComponent();

            //Create and setup blinky popup
            InitializePopup();

            //Initialize Layout Values
            ManageHideMode();

            WhenInDesignMode();
        }

        private void InitializePopup()
        {
            BlinkyPopup = new RFBlinkyPopup();
            BlinkyPopup.PlacementTarget = this.imgBlinky;
            // Opens to the right of the icon, moved 5 units right and 18 up from that placement.
            BlinkyPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
            BlinkyPopup.HorizontalOffset = 5;
            BlinkyPopup.VerticalOffset = -18;
        }

        /// <summary>
        /// At design time only: with ReserveSpace on it shows the error icon so the control can be
        /// seen in the designer, otherwise it collapses it; at run time it does nothing.
        /// </summary>
        private void WhenInDesignMode()
        {
            if (!DesignerProperties.GetIsInDesignMode(this)) return;

            if(ReserveSpace)
            {
                imgBlinky.Source = RFBlinkyMessage.ImgError; 
                this.Visibility = Visibility.Visible;
            }
            else
            {
                this.Visibility = Visibility.Collapsed;
            }
        }

        #endregion Constructors

        /// <summary>
        /// Forces the hide path even when the control is Visible, which the unforced ManageHideMode
        /// skips.
        /// </summary>
        public void Hide()
        {
            ManageHideMode(true);
        }

        public void ClosePopup()
        {
            // Only the popup closes; the icon and the control's visibility stay as they are.
            if (BlinkyPopup.IsOpen)
            {
                BlinkyPopup.IsOpen = false;
            }
        }

        #region Public Methods

        /// <summary>
        /// A severity other than Error, Warning or Info changes nothing before the Refresh call.
        /// </summary>
        public void ShowMessage(Severity severity, string message)
        {
            if (severity == Severity.Error)
            {
                this.ShowError(message);
            }
            else if (severity == Severity.Warning)
            {
                this.ShowWarning(message);
            }
            else if (severity == Severity.Info)
            {
                this.ShowInfo(message);
            }
            this.Refresh();
        }

        /// <summary>
        /// Sets the text before ShowPopup so its layout pass measures the new message; setting
        /// PopupType also restyles the popup and its close image.
        /// </summary>
        public void ShowError(string errorMessage)
        {
            imgBlinky.Source = RFBlinkyMessage.ImgError;
            BlinkyPopup.Title = RFStrings.Error;
            BlinkyPopup.PopupType = RFPopupType.Error;
            BlinkyPopup.Message = errorMessage;
            
            this.Visibility = Visibility.Visible;
            ShowPopup(true);
        }

        public void ShowWarning(string warningMessage)
        {
            imgBlinky.Source = RFBlinkyMessage.ImgWarning;
            BlinkyPopup.Title = RFStrings.Warning;
            BlinkyPopup.PopupType = RFPopupType.Warning;
            BlinkyPopup.Message = warningMessage;
            this.Visibility = Visibility.Visible;
            ShowPopup(true);
        }

        public void ShowInfo(string message)
        {
            imgBlinky.Source = RFBlinkyMessage.ImgInfo;
            BlinkyPopup.Title = RFStrings.Information;
            BlinkyPopup.PopupType = RFPopupType.Information;
            BlinkyPopup.Message = message;
            this.Visibility = Visibility.Visible;
            ShowPopup(true);
        }

        /// <summary>
        /// For true it invalidates and updates the popup's layout first, so the popup's
        /// MeasureOverride recomputes its size from the current texts before IsOpen opens it; false
        /// only closes.
        /// </summary>
        public void ShowPopup(bool toShow)
        {
            if (toShow)
            {
                BlinkyPopup.InvalidateMeasure();
                BlinkyPopup.InvalidateArrange();
                BlinkyPopup.UpdateLayout();
            }
            BlinkyPopup.IsOpen = toShow;
        }

        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Loaded on first use and then reused by all instances; ImgWarning and ImgInfo follow the
        /// same pattern.
        /// </summary>
        static System.Windows.Media.Imaging.BitmapImage ImgError
        {
            get
            {
                if (_ImgError == null)
                {
                    _ImgError = ImageUtil.Instance.GetImage("Images/error16.png");
                }
                return _ImgError;
            }
        }

        static System.Windows.Media.Imaging.BitmapImage ImgWarning
        {
            get
            {
                if (_ImgWarning == null)
                {
                    _ImgWarning = ImageUtil.Instance.GetImage("Images/hux_warning_14x141.png");
                }
                return _ImgWarning;
            }
        }

        static System.Windows.Media.Imaging.BitmapImage ImgInfo
        {
            get
            {
                if (_ImgInfo == null)
                {
                    _ImgInfo = ImageUtil.Instance.GetImage("Images/hux_info_blue_14x14.png");
                }
                return _ImgInfo;
            }
        }

        /// <summary>
        /// Setting this reapplies the hidden state at once, but only while the control is not
        /// Visible, so a shown message stays until Hide.
        /// </summary>
        public bool ReserveSpace
        {
            get
            {
                return _ReserveSpace;
            }
            set
            {
                _ReserveSpace = value;
                ManageHideMode();
            }
        }

        #region Helper methods
        void ManageHideMode()
        {
            ManageHideMode(false);
        }
        void ManageHideMode(bool forceHide)
        {
            // Unforced calls leave a visible control alone; Hide passes true to get past this.
            if (!forceHide && this.Visibility == Visibility.Visible) return;

            ShowPopup(false);
            // Read before the change so Refresh runs only when a visible control is being hidden:
            // Hide on a shown message refreshes, a second Hide does not.
            var bRefresh = this.Visibility == Visibility.Visible;
            this.Visibility = _ReserveSpace ? Visibility.Hidden : Visibility.Collapsed;
            if (bRefresh)
                this.Refresh();
        }

        #endregion

        public string RFControlId { get; set; }
        #endregion Properties

        #region Event Handling Methods

        /// <summary>
        /// Hovering the icon reopens the popup with the last message set; leaving closes it.
        /// </summary>
        private void imgBlinky_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowPopup(true);
        }

        private void imgBlinky_MouseLeave(object sender, MouseEventArgs e)
        {
            ShowPopup(false);
            
        }

        #endregion Event Handling Methods

    }
}
