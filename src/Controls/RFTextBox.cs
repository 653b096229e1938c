/*
 * A TextBox for the form designer. Selection, deletion, editing, a view Mode and a print option
 * are wired together through dependency properties. The constructor starts the box read-only.
 * Setting IsEditing makes it writable and focusable, deselection ends editing, and leaving Design
 * mode makes it read-only again. In Design mode, OnRender draws a dashed outline when the border
 * would be invisible, plus a marker for the print options OnFirstPageOnly and Exclude.
 * IRFTextComponent members and Stroke/StrokeThickness forward to the inherited TextBox properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [Serialization.RFComponentSerializerProvider(typeof(RFTextboxSerialzer))]
    [RFControlStyle("Styles/RFTextBox.xaml")]
    public class RFTextBox : TextBox, IRFTextComponent, IDesignComponent, ISelectableComponent, IRFControl, IFormControl, ISnapableControl, IEditibaleControl
    {
        public RFTextBox()
        {
            var style = ResourcesFactory.GetStyle(typeof(RFTextBox));
            this.SetValue(StyleProperty, style);
            CanDelete = true;
            // Stroke and StrokeThickness write BorderBrush and BorderThickness, so these two lines
            // leave a one-pixel transparent border, which makes OnRender draw the dashed outline
            // in Design mode.
            StrokeThickness = 1;
            Stroke = Brushes.Transparent;
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
            // Text cannot be typed until IsEditing becomes true.
            IsReadOnly = true;
            SnapsToDevicePixels = true;
        }

        protected virtual bool SupressDashBorderAtDesignTime => false;

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The control's Mode, which its view passes on, turns on design-time drawing.
            if (Mode == ViewMode.Design)
            {
                // The outline is drawn when the border brush is solid transparent or the thickness
                // is zero on every side. Without it, a borderless box would have no visible bounds
                // while it is being designed.
                if(ColorUtil.AreSolidBrushesEqual(
                    Brushes.Transparent, BorderBrush as SolidColorBrush) || 
                    BorderThickness == new Thickness(0))
                    drawingContext.DrawRectangle(
                        Brushes.Transparent,
                        new Pen(Brushes.Black, 0.6) { DashStyle = DashStyles.Dash },
                        new Rect(0, 0, ActualWidth, ActualHeight));
            }
            if (Mode == ViewMode.Design)
            {
                switch (FormControlPrintOption)
                {
                    case FormControlPrintOption.OnFirstPageOnly:
                        var providedImageSource1 = FormControlUtil.GetImage(FormControlPrintOption.OnFirstPageOnly);
                        // As in RFImage, the 12×12 marker starts at ActualWidth - 1 and extends
                        // past the right edge.
                        drawingContext.DrawImage(providedImageSource1, new Rect(ActualWidth - 1, 0, 12, 12));
                        break;
                    case FormControlPrintOption.Exclude:
                        var providedImageSource2 = FormControlUtil.GetImage(FormControlPrintOption.Exclude);
                        drawingContext.DrawImage(providedImageSource2, new Rect(ActualWidth - 1, 0, 12, 12));
                        break;
                }
            }
        }


        #region IDesignComponent Members

        public bool CanDesign
        {
            get { return true; }
        }

        #endregion

        #region ISelectableComponent Members

        public bool CanSelect
        {
            get { return true; }
        }

        /// <summary>
        /// Only assignments through this wrapper run OnIsSelectedChanged; a SetValue call or a
        /// binding on the property bypasses it.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(ControlsUtility<RFTextBox>.IsSelectedProperty); }
            set
            {
                SetValue(ControlsUtility<RFTextBox>.IsSelectedProperty, value);
                OnIsSelectedChanged();
            }
        }

        /// <summary>
        /// Deselecting always ends editing, which in turn makes the box read-only and no longer
        /// focusable.
        /// </summary>
        private void OnIsSelectedChanged()
        {
            if (!IsSelected)
            {
                IsEditing = false; 
            }
        }

        public bool CanDelete { get; set; }

        public Brush Stroke
        {
            get { return BorderBrush; }
            set { BorderBrush = value; }
        }

        public double StrokeThickness
        {
            // Reads only the top side. For example, BorderThickness (1,2,3,4) gives 1, while the
            // setter always applies one value to all four sides.
            get { return BorderThickness.Top; }
            set { BorderThickness = new Thickness(value); }
        }
        #endregion

        public string RFControlId { get; set; }

        #region Mode Property

        /// <summary>
        /// Defaults to Design; a change redraws the control and then calls the virtual
        /// OnModeChanged.
        /// </summary>
        public static DependencyProperty ModeProperty =
            DependencyProperty.Register(
                "Mode",
                typeof(ViewMode),
                typeof(RFTextBox),
                new PropertyMetadata(ViewMode.Design, OnModePropertyChanged, OnCoerceMode));

        public ViewMode Mode
        {
            get { return (ViewMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        private static void OnModePropertyChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            var rfTextBox = dObj as RFTextBox;
            if (rfTextBox != null)
            {
                rfTextBox.InvalidateVisual();
                rfTextBox.OnModeChanged(dObj, e);
            }
        }

        private static object OnCoerceMode(DependencyObject dObj, object obj)
        {
            return obj;
        }

        /// <summary>
        /// Leaving Design mode forces the box to read-only without changing IsEditing; returning to
        /// Design mode leaves IsReadOnly as it is.
        /// </summary>
        public virtual void OnModeChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            if (Mode != ViewMode.Design)
            {
                IsReadOnly = true;
                //release focus from this control
                if (IsFocused)
                {
                    // Focus moves to the logical parent; if the parent is not a FrameworkElement,
                    // nothing is done.
                    var el = Parent as FrameworkElement;
                    el?.Focus();
                }
            }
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
           typeof(RFTextBox),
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
            var t = dObj as RFTextBox;
            if (t != null)
            {
                // The virtual hook runs before the redraw, so an override can adjust state that
                // OnRender will read.
                t.OnPrintOptionChanged(dObj, e);
				t.InvalidateVisual();
            }
        }

        private static object OnCoerceFormControlPrintOption(DependencyObject dObj, object obj)
        {
            return obj;
        }

        #endregion

        #region ISnapableControl members
        public bool SnapToFormGrid { get; set; }
        public double SnappingGridSizeInPx { get; set; }
        #endregion

        #region IEditibaleControl members
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(RFTextBox), new UIPropertyMetadata(false, OnIsEditingPropertyChanged));

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        private static void OnIsEditingPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var rfTextBox = dependencyObject as RFTextBox;
            if (rfTextBox == null) return;
            // When CanEdit is false, IsReadOnly keeps its current value, but the tab and focus
            // settings below still follow IsEditing.
            if (rfTextBox.CanEdit)
            {
                rfTextBox.IsReadOnly = !rfTextBox.IsEditing;
            }
            rfTextBox.AcceptsTab = rfTextBox.IsEditing;
            // Focusable must be true before Focus is called on the lines below, because a
            // non-focusable element cannot take focus.
            rfTextBox.Focusable = rfTextBox.IsEditing;
            if (rfTextBox.IsEditing)
            {
                rfTextBox.Focus();
                // Puts the caret at the start of the text when editing begins.
                rfTextBox.SelectionStart = 0;
            }
        }

        public virtual void OnCancel()
        {
            IsEditing = false;
        }

        /// <summary>
        /// Always true here; a subclass can override it to keep the box read-only while editing.
        /// </summary>
        public virtual bool CanEdit => true;

        #endregion

        #region IRFTextComponent members
        /// <summary>
        /// The explicit interface members below read and write the inherited TextBox properties, so
        /// a value set through IRFTextComponent is the same as one set on the control directly.
        /// </summary>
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
