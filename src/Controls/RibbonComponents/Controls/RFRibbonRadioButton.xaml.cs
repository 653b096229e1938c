/*
 * Ribbon radio button whose markup is loaded by InitializeComponent, with an added ImageSource
 * property for an image.
 */
using System.Windows;
using System.Windows.Media;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
    /// <summary>
    /// Interaction logic for RFRibbonRadioButton.xaml
    /// </summary>
    public partial class RFRibbonRadioButton : RadioButton
    {
        #region Fields

        /// <summary>
        /// Defaults to null and has no change callback; the value is only stored, so anything that
        /// displays it must bind to it.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(RFRibbonRadioButton), new UIPropertyMetadata(null));

        #region Constructors

        public RFRibbonRadioButton()
        {
            InitializeComponent();
        }

        #endregion

        #endregion

        #region Properties

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        #endregion
    }
}
