using System.ComponentModel;
using System.Printing;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    /// <summary>
    /// this class is used as the DataContext for Page Setup dialog
    /// </summary>
    public class PageSetupInfo : INotifyPropertyChanged
    {
        //Should Suppress Notification to BackEnd
        private bool _supressNotificationFlag;

        #region Model Properties

        //Page Orientation
        private PageOrientation _orientation;
        /// <summary>
        /// Page Orientation
        /// </summary>
        public PageOrientation Orientation
        {
            // Reading returns the stored value only; IsLandscape and IsPortrait are not consulted,
            // so edits made through the radio buttons do not change this value.
            get { return _orientation; }
            // Assigning this pushes the value into the view flags with notifications suppressed,
            // so loading a model value never sets HasOrientaionChanged and raises no
            // PropertyChanged.
            set
            {
                _orientation = value;

                //set suppress flag to true
                _supressNotificationFlag = true;

                // Any value other than Landscape or Portrait clears both flags, leaving neither
                // radio button checked.
                IsLandscape = _orientation == PageOrientation.Landscape;
                IsPortrait = _orientation == PageOrientation.Portrait;

                //resume notification propagation
                _supressNotificationFlag = false;
            }
        }

        //Page Margin
        private Thickness _pageMargin;
        /// <summary>
        /// Page Margin
        /// </summary>
        public Thickness PageMargin
        {
            // Reading returns the stored Thickness only; edits to the centimetre margin properties
            // are not written back into it.
            get { return _pageMargin; }
            // Assigning this copies each side into the centimetre properties under suppression, so
            // only later user edits set HasMarginChanged.
            set
            {
                _pageMargin = value;

                //set suppress flag to true
                _supressNotificationFlag = true;

                // The Thickness holds the raw values and the view properties hold them after ToCm;
                // the two units must not be mixed when reading back.
                TopMargin = _pageMargin.Top.ToCm();
                LeftMargin = _pageMargin.Left.ToCm();
                RightMargin = _pageMargin.Right.ToCm();
                BottomMargin = _pageMargin.Bottom.ToCm();

                //resume notification propagation
                _supressNotificationFlag = false;
            }
        }

        //Page Media Size
        private PageMediaSize _mediaSize;
        /// <summary>
        /// Page Media Size
        /// </summary>
        public PageMediaSize MediaSize
        {
            // Reading returns the stored size only; PageWidth and PageHeight are not written back
            // into it.
            get { return _mediaSize; }
            set
            {
                // A null size is stored but leaves PageWidth and PageHeight at their previous
                // values instead of clearing them.
                _mediaSize = value;
                if (_mediaSize == null) 
                    return;

                //set suppress flag to true
                _supressNotificationFlag = true;

                // Width and Height are nullable on PageMediaSize, and the nullable view properties
                // carry a missing dimension through as null.
                PageWidth = _mediaSize.Width.ToCm();
                PageHeight = _mediaSize.Height.ToCm();

                //resume notification propagation
                _supressNotificationFlag = false;
            }
        }
        #endregion

        #region View Properties

        //Orientation Radio Button Options
        private bool _isLandscape;
        /// <summary>
        /// Print Orientation Radio Button 
        /// </summary>
        public bool IsLandscape
        {
            get { return _isLandscape; }
            set
            {
                // The equality guard keeps a repeated value from raising a notification or setting
                // HasOrientaionChanged.
                if (_isLandscape == value) 
                    return;

                _isLandscape = value;
                RaisePropertyChanged("IsLandscape");
            }
        }

        private bool _isPortrait;
        /// <summary>
        /// Print Orientation Radio Button 
        /// </summary>
        public bool IsPortrait
        {
            get { return _isPortrait; }
            set
            {
                if (_isPortrait == value) 
                    return;

                _isPortrait = value;
                RaisePropertyChanged("IsPortrait");
            }
        }

        //Page Margin
        private double _topMargin;
        /// <summary>
        /// Page Margin in CM
        /// </summary>
        public double TopMargin
        {
            get { return _topMargin; }
            set
            {
                // The equality guards on the margin setters compare doubles exactly, so any
                // differing value, however small, counts as a change.
                if (_topMargin == value) 
                    return;

                _topMargin = value;
                RaisePropertyChanged("TopMargin");
            }
        }

        private double _leftMargin;
        /// <summary>
        /// Page Margin in CM
        /// </summary>
        public double LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                if (_leftMargin == value) 
                    return;

                _leftMargin = value;
                RaisePropertyChanged("LeftMargin");
            }
        }

        private double _rightMargin;
        /// <summary>
        /// Page MArgin in CM
        /// </summary>
        public double RightMargin
        {
            get { return _rightMargin; }
            set
            {
                if (_rightMargin == value) 
                    return;

                _rightMargin = value;
                RaisePropertyChanged("RightMargin");
            }
        }

        private double _bottomMargin;
        /// <summary>
        /// Page Margin in CM
        /// </summary>
        public double BottomMargin
        {
            get { return _bottomMargin; }
            set
            {
                if (_bottomMargin == value) 
                    return;

                _bottomMargin = value;
                RaisePropertyChanged("BottomMargin");
            }
        }

        //Page Width and Height
        private double? _pageWidth;
        /// <summary>
        /// Page Width in CM
        /// </summary>
        public double? PageWidth
        {
            get { return _pageWidth; }
            set
            {
                // Nullable comparison: null equals only null, so moving between null and a value
                // counts as a change.
                if (_pageWidth == value) 
                    return;

                _pageWidth = value;
                RaisePropertyChanged("PageWidth");
            }
        }

        private double? _pageHeight;
        /// <summary>
        /// Page Height in CM
        /// </summary>
        public double? PageHeight
        {
            get { return _pageHeight; }
            set
            {
                if (_pageHeight == value) 
                    return;

                _pageHeight = value;
                RaisePropertyChanged("PageHeight");
            }
        }
        #endregion

        #region State Properties

        /// <summary>
        /// returns a flag whether Margin values have been changed
        /// </summary>
        public bool HasMarginChanged { get; set; }

        /// <summary>
        /// returns a flag whether Page Size values have been changed
        /// </summary>
        public bool HasPageSizeChanged { get; set; }

        /// <summary>
        /// returns a flag whether Orientation has been changed
        /// </summary>
        public bool HasOrientaionChanged { get; set; }

        #endregion

        /// <summary>
        /// gets called when a property is changed.
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged(string propertyName)
        {
            //no notification
            if (_supressNotificationFlag) 
                return;

            //to determine which property has changed
            if (propertyName == "TopMargin" ||
                propertyName == "LeftMargin" ||
                propertyName == "RightMargin" ||
                propertyName == "BottomMargin")
                HasMarginChanged = true;

            // The change flags are only ever set to true here; nothing in this class resets them,
            // so the owner must clear them before reuse.
            if (propertyName == "PageWidth" || propertyName == "PageHeight")
                HasPageSizeChanged = true;

            // Either radio flag counts, so one orientation switch made by the user can pass
            // through here twice.
            if (propertyName == "IsLandscape" || propertyName == "IsPortrait")
                HasOrientaionChanged = true;

            //Notify The Subscribed Listners
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// implementation of INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
