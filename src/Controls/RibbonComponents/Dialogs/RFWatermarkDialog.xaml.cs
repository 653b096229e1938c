/*
 * Lets the user choose no watermark, a text watermark or a picture watermark, fills the controls
 * from a watermark passed in, and returns the result from a ShowDialog that hides the window's
 * own. The three radio buttons' Checked handlers keep WType and the enabled panel in step, and
 * ShowDialog switches on WType to build the result once the window closes with a true result. The
 * font, size and colour lists are filled before the passed-in watermark is matched against them,
 * and the chosen picture is kept in the select button's Tag between the file picker and the final
 * read.
 */
using VALNEVIK.Brivodex.RF.API.Core.Services;
using Microsoft.Win32;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Base;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    public partial class RFWatermarkDialog : RFRibbonDialogWindow
    {
        public RFWatermarkDialog()
            : this(null, null)
        {
        }

        /// <summary>
        /// Subscribes the radio handlers before any IsChecked assignment, so checks made here and
        /// in InitialiseWatermarkValues also update WType and the panels.
        /// </summary>
        public RFWatermarkDialog(IRFCommandService cmdSrv, RFWatermark currentWaterMark)
            : base(cmdSrv)
        {
            InitializeComponent();

            rdNoWatermark.Checked += rdNoWatermark_Checked;
            rdTextWatermark.Checked += rdTextWatermark_Checked;
            rdPictureWatermark.Checked += rdPictureWatermark_Checked;

            // WType and both IsEnabled lines set the no-watermark state directly, which holds even
            // when checking an already checked button raises no Checked event.
            WType = WaterMarkType.NO;

            rdNoWatermark.IsChecked = true;
            bdTextWatermark.IsEnabled = false;
            bdPictureWatermark.IsEnabled = false;
            // Both combos must be filled before InitialiseWatermarkValues runs, since it selects
            // among their items.
            InitialiseColorCombo();
            InitialiseFontCombos();

            ShowInTaskbar = true;

            // Kept so ShowDialog can hand it back unchanged when the dialog is not confirmed; null
            // leaves the no-watermark state in place.
            CurrentWatermark = currentWaterMark;

            InitialiseWatermarkValues();
        }

        /// <summary>
        /// Copies a passed-in watermark into the controls; checking a radio button here fires its
        /// handler, which sets WType and enables the matching panel.
        /// </summary>
        private void InitialiseWatermarkValues()
        {
            if (CurrentWatermark != null)
            {
                if (CurrentWatermark is RFTextWatermark)
                {
                    rdTextWatermark.IsChecked = true;
                    var curTextWM = CurrentWatermark as RFTextWatermark;
                    cmbText_text.Text = curTextWM.Text;
                    rdIsDiagonal.IsChecked = curTextWM.IsDiagonal;
                    rdIsHorizontal.IsChecked = !curTextWM.IsDiagonal;
                    sldTextOpacity.Value = curTextWM.Opacity;
                    if (curTextWM.FontFamily != null)
                    {
                        // Compares Source names with a case-sensitive string.Compare; there is no
                        // break, so if several items match, the last one stays selected.
                        foreach (ComboBoxItem cmbItem in cmbText_Font.Items)
                        {
                            if (cmbItem.Content is FontFamily && string.Compare((cmbItem.Content as FontFamily).Source, curTextWM.FontFamily.Source) == 0)
                            {
                                cmbText_Font.SelectedItem = cmbItem;
                            }
                        }
                    }
                    // The default size 80 prints as "80", which is one of the listed sizes.
                    cmbText_FontSize.Text = curTextWM.FontSize.ToString();
                    if (curTextWM.TextColor != null)
                    {
                        foreach (ComboBoxItem cmbItem in cmbText_FontColor.Items)
                        {
                            // Matches by colour value, not by name; several Brushes properties
                            // share a colour, such as Aqua and Cyan, and the last match in the
                            // list wins.
                            if (cmbItem.Tag is SolidColorBrush && (cmbItem.Tag as SolidColorBrush).Color == (curTextWM.TextColor as SolidColorBrush).Color)
                            {
                                cmbText_FontColor.SelectedItem = cmbItem;
                            }
                        }
                    }
                }
                else if (CurrentWatermark is RFPictureWatermark)
                {
                    rdPictureWatermark.IsChecked = true;
                    sldTranparancy.Value = CurrentWatermark.Opacity;
                    // The image goes into the button's Tag, the same place btnSelectPicture_Click
                    // stores a new choice and ShowDialog reads it.
                    btnSelectPicture.Tag = (CurrentWatermark as RFPictureWatermark).Image;
                }
                else
                {
                    // Any other watermark subclass falls back to the no-watermark choice.
                    rdNoWatermark.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// The watermark the dialog was opened with; it is set only in the constructor.
        /// </summary>
        private RFWatermark CurrentWatermark { get; set; }

        private void InitialiseFontCombos()
        {
            // One item per installed system font family, with the FontFamily itself as Content so
            // the lookup and ShowDialog can read it back.
            foreach (FontFamily f in Fonts.SystemFontFamilies)
            {
                ComboBoxItem cmbItem = new ComboBoxItem();
                cmbItem.Content = f;
                cmbText_Font.Items.Add(cmbItem);
            }

            // Sizes step by 4 from 36 up to 140, giving 27 entries; 144 itself is excluded by the
            // strict comparison.
            for (int i = 36; i < 144; i += 4)
            {
                ComboBoxItem cmbItem = new ComboBoxItem();
                cmbItem.Content = i.ToString();
                cmbText_FontSize.Items.Add(cmbItem);
            }
        }

        private void InitialiseColorCombo()
        {
            // Reflects over the public static properties of the WPF Brushes class; GetValue gets
            // null as its target because they are static.
            var props = typeof(Brushes).GetProperties();
            foreach (var prop in props)
            {
                if (prop.PropertyType == typeof(SolidColorBrush))
                {
                    var brush = prop.GetValue(null, null) as SolidColorBrush;
                    if (brush != null)
                    {
                        // Each item shows a 30-wide swatch beside the property name, and the Tag
                        // keeps the brush so matching and ShowDialog use the colour rather than
                        // the visual.
                        ComboBoxItem colorItem = new ComboBoxItem();
                        colorItem.BorderThickness = new Thickness(0, 0, 0, 1);
                        colorItem.BorderBrush = Brushes.LightGray;
                        Border b = new Border();
                        StackPanel sp = new StackPanel();
                        sp.Orientation = Orientation.Horizontal;
                        Border client = new Border { Width = 30, BorderThickness = new Thickness(1), BorderBrush = Brushes.Gray };
                        client.Background = brush;
                        sp.Children.Add(client);
                        sp.Children.Add(new TextBlock { Text = prop.Name, Margin = new Thickness(3, 0, 0, 0) });
                        b.Child = sp;
                        colorItem.Content = b;
                        colorItem.Tag = brush;
                        cmbText_FontColor.Items.Add(colorItem);
                    }
                }
            }
        }

        /// <summary>
        /// These three handlers and the constructor are the only places that set WType, and each
        /// handler enables at most one of the two panels.
        /// </summary>
        private void rdPictureWatermark_Checked(object sender, RoutedEventArgs e)
        {
            WType = WaterMarkType.Picture;
            bdTextWatermark.IsEnabled = false;
            bdPictureWatermark.IsEnabled = true;
        }

        private void rdTextWatermark_Checked(object sender, RoutedEventArgs e)
        {
            WType = WaterMarkType.Text;
            bdTextWatermark.IsEnabled = true;
            bdPictureWatermark.IsEnabled = false;
        }

        private void rdNoWatermark_Checked(object sender, RoutedEventArgs e)
        {
            WType = WaterMarkType.NO;
            bdTextWatermark.IsEnabled = false;
            bdPictureWatermark.IsEnabled = false;
        }

        /// <summary>
        /// Closing without setting DialogResult makes base.ShowDialog return false, so ShowDialog
        /// returns the original watermark.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            RFWatermark wm = null;
            try
            {

                switch (WType)
                {
                    case WaterMarkType.NO:
                        wm = null;
                        break;
                    case WaterMarkType.Text:
                        double opacity = sldTextOpacity.Value;
                        RFTextWatermark textWm = new RFTextWatermark();

                        textWm.Text = cmbText_text.Text;
                        textWm.Opacity = opacity;
                        if (cmbText_Font.SelectedItem != null)
                        {
                            textWm.FontFamily = (cmbText_Font.SelectedItem as ComboBoxItem).Content as FontFamily;
                        }
                        if (!string.IsNullOrEmpty(cmbText_FontSize.Text))
                        {
                            double fontSize;
                            if (double.TryParse(cmbText_FontSize.Text, out fontSize))
                            {
                                textWm.FontSize = fontSize;
                            }
                        }
                        if (cmbText_FontColor.SelectedItem != null)
                        {
                            textWm.TextColor = (cmbText_FontColor.SelectedItem as ComboBoxItem).Tag as Brush;
                        }
                        textWm.IsDiagonal = rdIsDiagonal.IsChecked.Value;

                        wm = textWm;
                        break;
                    case WaterMarkType.Picture:
                        RFPictureWatermark pictureWm = new RFPictureWatermark();
                        pictureWm.Image = btnSelectPicture.Tag as System.Windows.Media.Imaging.BitmapImage;
                        if (sldTranparancy.Value >= 0 && sldTranparancy.Value <= 1)
                        {
                            pictureWm.Opacity = sldTranparancy.Value;
                        }

                        wm = pictureWm;
                        break;
                    default:
                        break;
                }
            }
            catch (RFException ex)
            {
                wm = null;
                RFLogger.LogError(ex);
            }

            // Setting DialogResult closes the modal window and makes base.ShowDialog return true,
            // so ShowDialog builds the result from the controls.
            DialogResult = true;
        }

        /// <summary>
        /// The insert command is always enabled, whatever the dialog's state.
        /// </summary>
        private void insertWMCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Stores the loaded picture in the button's Tag for ShowDialog; if the user dismisses the
        /// picker, the previous image stays.
        /// </summary>
        private void btnSelectPicture_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Images (*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.TIF;*.TIFF)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.TIF;*.TIFF| All files (*.*)|*.*";
                ofd.Multiselect = false;
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                var res = ofd.ShowDialog();
                // The picker returns null or false when dismissed, so only an explicit true loads
                // a file.
                if (res.HasValue && (bool)res)
                {
                    var bitmap = ImageSourceUtility.GetBitmapImagefromFile(ofd.FileName);
                    btnSelectPicture.Tag = bitmap;
                }
            }
            catch (OutOfMemoryException ex)
            {
                MessageBox.Show("The format of this picture is not supported." + Environment.NewLine + "Please select a bmp, gif, jpg, png or tif file.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                RFLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Current choice from the radio buttons; ShowDialog switches on it to decide which kind of
        /// watermark to build.
        /// </summary>
        private WaterMarkType WType { get; set; }

        private void cmbText_FontSize_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void sldTranparancy_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// This hides Window.ShowDialog. It blocks until the window closes; after OK it reads the
        /// controls, after anything else (Cancel, Escape, the title bar) it returns the watermark
        /// it was opened with.
        /// </summary>
        public RFWatermark ShowDialog()
        {
            // Any result but true, including Cancel or closing the window, returns the watermark
            // passed in, which may be null.
            if (base.ShowDialog() != true)
            {
                return CurrentWatermark;
            }

            RFWatermark wm = null;

            try
            {
                // Builds a new watermark from the controls rather than editing CurrentWatermark,
                // so the caller's object is left as it was.
                switch (WType)
                {
                    case WaterMarkType.NO:
                        wm = null;
                        break;
                    case WaterMarkType.Text:
                        // Text opacity is taken from its slider as is, while the picture branch
                        // checks the range first.
                        double opacity = sldTextOpacity.Value;
                        RFTextWatermark textWm = new RFTextWatermark();

                        textWm.Text = cmbText_text.Text;
                        textWm.Opacity = opacity;
                        // Choices the user left empty keep the RFTextWatermark defaults: no font
                        // selected stays Arial, no colour selected stays LightGray.
                        if (cmbText_Font.SelectedItem != null)
                        {
                            textWm.FontFamily = (cmbText_Font.SelectedItem as ComboBoxItem).Content as FontFamily;
                        }
                        if (!string.IsNullOrEmpty(cmbText_FontSize.Text))
                        {
                            double fontSize;
                            // TryParse uses the current culture; text such as "abc" fails and
                            // keeps the default size 80, while "72" gives 72.
                            if (double.TryParse(cmbText_FontSize.Text, out fontSize))
                            {
                                textWm.FontSize = fontSize;
                            }
                        }
                        if (cmbText_FontColor.SelectedItem != null)
                        {
                            textWm.TextColor = (cmbText_FontColor.SelectedItem as ComboBoxItem).Tag as Brush;
                        }
                        // Only the diagonal button is read; when it is unchecked the watermark is
                        // horizontal.
                        textWm.IsDiagonal = rdIsDiagonal.IsChecked.Value;

                        wm = textWm;
                        break;
                    case WaterMarkType.Picture:
                        RFPictureWatermark pictureWm = new RFPictureWatermark();
                        // Null when the Tag holds no BitmapImage, for example when no picture was
                        // chosen or passed in.
                        pictureWm.Image = btnSelectPicture.Tag as System.Windows.Media.Imaging.BitmapImage;
                        // Values outside 0 to 1 are ignored and the base default 0.45 stays; for
                        // example 0.3 is used, 1.5 is not.
                        if (sldTranparancy.Value >= 0 && sldTranparancy.Value <= 1)
                        {
                            pictureWm.Opacity = sldTranparancy.Value;
                        }

                        wm = pictureWm;
                        break;
                    default:
                        break;
                }
            }
            catch (RFException ex)
            {
                wm = null;
                RFLogger.LogError(ex);
            }

            return wm;
        }
    }
}
