using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    /// <summary>
    /// Text block for forms, serialized by RFTextBlockSerialzer; it can resize its font to fit its
    /// height.
    /// </summary>
    [Serialization.RFComponentSerializerProvider(typeof(RFTextBlockSerialzer))]
    public class RFTextBlock : TextBlock, IRFTextComponent, IDesignComponent, ISelectableComponent, IRFControl
    {
        public RFTextBlock()
        {
            MinWidth = 10;
            MinHeight = 10;
            CanDelete = true;
            // Stroke and StrokeThickness are plain properties that this class does not draw; a
            // thickness of 3 with a transparent brush only supplies values to code that reads
            // them.
            StrokeThickness = 3;
            Stroke = Brushes.Transparent;
            Loaded += RFTextBlock_Loaded;
        }

        private void RFTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // The hand cursor is set once, on Loaded, so setting IsDrillDownEnabled after loading
            // does not change the cursor.
            if (!IsDrillDownEnabled)
                return;

            this.SetValue(CursorProperty, Cursors.Hand);
        }

        public bool IsDrillDownEnabled { get; set; }

        public bool CanDesign
        {
            get { return true; }
        }

        public bool CanSelect
        {
            get { return true; }
        }

        public bool IsSelected
        {
            get { return (bool) GetValue(ControlsUtility<RFTextBlock>.IsSelectedProperty); }
            set { SetValue(ControlsUtility<RFTextBlock>.IsSelectedProperty, value); }
        }

        public string RFControlId { get; set; }

        public bool CanDelete { get; set; }

        public ViewMode Mode { get; set; }

        public Type ParentPartType { get; set; }

        public System.Windows.Documents.Block GetDocumentBlock()
        {
            // Always returns null; this control supplies no document block.
            return null;
        }


        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }

        /// <summary>
        /// used in Excel Generation so we can sort fields accordingly to their position on the form
        /// </summary>
        public static readonly DependencyProperty ExcelColumnIndexProperty =
            DependencyProperty.Register("ExcelColumnIndex", typeof (int), typeof (RFTextBlock), new UIPropertyMetadata(0));

        public int ExcelColumnIndex
        {
            get { return (int) GetValue(ExcelColumnIndexProperty); }
            set { SetValue(ExcelColumnIndexProperty, value); }
        }

        public enum ScalingModes
        {
            None,
            Both,
            Up,
            Down
        }

        /// <summary>
        /// Steps the font size by whole points until the measured text height fits Height. None
        /// does nothing, Up only grows and Down only shrinks.
        /// </summary>
        public void ScaleFontSizeToFitHeight(ScalingModes scalingMode)
        {
            if (scalingMode == ScalingModes.None) return;
            //Was the method only scaling Up or can it still Scale Down?			      
            bool scaleUpAllowed = scalingMode != ScalingModes.Down;
            bool scaleDownAllowed = scalingMode != ScalingModes.Up;
            //Get the current fontsize
            double fontsize = FontSize;
            //c reate a formatted text that can be used to measure the dimensions of
            //the text we're trying to scale
            FormattedText formattedText;
            //Determines if we've gone as big or as small as we can
            bool foundIdealFontSize = false;
            do
            {
                //store the current fontsize in the start loop so we can compare
                //this with the end of the loop later
                double loopStartFontSize = fontsize;
                //create a new typeface to pass to the formatted text
                var typeface = new Typeface(
                    FontFamily,
                    FontStyle,
                    FontWeight,
                    FontStretch
                    );
                //b uild a formatted text object
                formattedText = new FormattedText(
                    Text,
                    System.Threading.Thread.CurrentThread.CurrentCulture,
                    FlowDirection,
                    typeface,
                    fontsize,
                    Foreground
                    );
                //Truncate below a whole number to return a integral FontSize.
                var calcFontSize = Math.Truncate(fontsize);
                // A fractional size is first cut to a whole number, for example 12.7 becomes 12,
                // so later steps are exact integers.
                if (fontsize != calcFontSize)
                {
                    fontsize = calcFontSize;
                }
                //if the formatted text is taller than the height, reduce the font size
                if(formattedText.Height > Height & scaleDownAllowed)
                {
                    // A size found too tall is never grown back to, so Both cannot swing between
                    // two sizes.
                    scaleUpAllowed = false;
                    if (fontsize > 1)
                    {
                        // The size never drops below 1; once it reaches 1 the search stops, even
                        // if the text is still too tall.
                        fontsize--;
                    }
                    else
                    {
                        foundIdealFontSize = true;
                    }
                }
                //Else if the formatted text is smaller than the height, increase the font size
                else if (formattedText.Height < Height & scaleUpAllowed)
                {
                    fontsize++;
                }
                // Ending when a pass leaves the size unchanged also stops the loop when growing is
                // blocked by the mode.
                if (loopStartFontSize == fontsize)
                {
                    foundIdealFontSize = true;
                }
            }
                //if the formatted text is smaller than the textblock, or our fonstsize is less than 1
            while (!foundIdealFontSize && formattedText.Height != Height);
            // FontSize is written only when it actually changed, which avoids an extra layout
            // pass.
            if (FontSize != fontsize)
            {
                FontSize = fontsize;
            } 
        }


        #region IRFTextComponent Members

        FontFamily IRFTextComponent.FontFamily
        {
            get
            {
                return FontFamily;
            }
            set
            {
                FontFamily = value;
            }
        }

        double IRFTextComponent.FontSize
        {
            get
            {
                return FontSize;
            }
            set
            {
                FontSize = value;
            }
        }

        FontStretch IRFTextComponent.FontStretch
        {
            get
            {
                return FontStretch;
            }
            set
            {
                FontStretch = value;
            }

        }

        FontStyle IRFTextComponent.FontStyle
        {
            get
            {
                return FontStyle;
            }
            set
            {
                FontStyle = value;
            }
        }

        FontWeight IRFTextComponent.FontWeight
        {
            get
            {
                return FontWeight;
            }
            set
            {
                FontWeight = value;
            }
        }

        Brush IRFTextComponent.Background
        {
            get
            {
                return Background;
            }
            set
            {
                Background = value;
            }
        }

        Brush IRFTextComponent.Foreground
        {
            get
            {
                return Foreground;
            }
            set
            {
                Foreground = value;
            }
        }

        string IRFTextComponent.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        TextAlignment IRFTextComponent.TextAlignment
        {
            get
            {
                return TextAlignment;
            }
            set
            {
                TextAlignment = value;
            }
        }

        TextWrapping IRFTextComponent.TextWrapping
        {
            get
            {
                return TextWrapping;
            }
            set
            {
                TextWrapping = value;
            }
        }

        TextDecorationCollection IRFTextComponent.TextDecorations
        {
            get
            {
                return TextDecorations;
            }
            set
            {
                TextDecorations = value;
            }
        }
        #endregion
    }
}
