using System.Windows;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Custom
{
    /// <summary>
    /// Modal dialog that lets the user mix a colour from its red, green, blue and alpha values,
    /// with a preview. ShowDialog returns true with SelectedColor set when the user clicks OK, and
    /// false when the user cancels or closes the dialog.
    /// </summary>
    public partial class RFColorPickerWindow : Window
    {
        private Color _selectedColor;

        public RFColorPickerWindow()
        {
            InitializeComponent();
            SelectedColor = Colors.Black;
        }

        /// <summary>
        /// The chosen colour. Set before ShowDialog, it is the colour the dialog starts from; after
        /// OK it holds the user's choice, and after Cancel it is left as it was.
        /// </summary>
        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                _selectedColor = value;
                sldRed.Value = value.R;
                sldGreen.Value = value.G;
                sldBlue.Value = value.B;
                sldAlpha.Value = value.A;
            }
        }

        /// <summary>
        /// The colour of the four sliders.
        /// </summary>
        private Color SliderColor
        {
            get { return Color.FromArgb((byte)sldAlpha.Value, (byte)sldRed.Value, (byte)sldGreen.Value, (byte)sldBlue.Value); }
        }

        /// <summary>
        /// Shows the sliders' colour in the preview. The sliders raise this while the XAML is
        /// loading, before the preview exists.
        /// </summary>
        private void OnColorSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bdPreview != null && sldRed != null && sldGreen != null && sldBlue != null && sldAlpha != null)
            {
                bdPreview.Background = new SolidColorBrush(SliderColor);
            }
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            _selectedColor = SliderColor;
            DialogResult = true;
        }
    }
}
