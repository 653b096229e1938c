/*
 * Edits a PageSetupInfo held as the DataContext through a paper-size combo, width and height
 * spinners and four margin spinners. The spinner handlers write each new value straight into the
 * context, so the object changes while the user edits, before OK or Cancel. Picking a paper size
 * pushes its dimensions into the width and height spinners. Editing those spinners maps the size
 * back to a media size and reselects the matching combo entry. The _supressValueChangeEvent flag
 * breaks that loop while the combo is driving the spinners.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Base;
using System.Windows.Markup;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    public partial class RFPrintPageSetupDialog
    {
        /// <summary>
        /// True only while OnPaperSizesComboSelectionChanged is writing spinner values; page-size
        /// spinner changes still reach the context then, but skip matching the combo.
        /// </summary>
        private bool _supressValueChangeEvent;

        #region Constructor

        /// <summary>
        /// Passes null for both the command service and the context; every handler returns early
        /// until a PageSetupInfo is assigned as DataContext.
        /// </summary>
        public RFPrintPageSetupDialog()
            : this(null, null)
        {
        }

        public RFPrintPageSetupDialog(IRFCommandService cmdService, PageSetupInfo pageSetupInfo)
            : base(cmdService)
        {
            InitializeComponent();
            DataContext = pageSetupInfo;
        }

        #endregion

        #region Overides

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            // Items are pairs of friendly name and PageMediaSize. DisplayMemberPath "Key" shows
            // the name, while SelectedItem stays the whole pair, which the handlers cast back and
            // compare by PageMediaSizeName.
            cmbPaperSizes.DisplayMemberPath = "Key";
            foreach (var mSize in RFPageInfoFactory.GetAvailablePageSizes())
            {
                cmbPaperSizes.Items.Add(new KeyValuePair<string, System.Printing.PageMediaSize>(mSize.PageMediaSizeName.ToPageSizeFriendlyName(), mSize));
            }

            // Subscribed here so any later DataContext assignment reselects the combo to match the
            // new context's media size.
            DataContextChanged += RFPrintPageSetupDialog_DataContextChanged;
            cmbPaperSizes.SelectionChanged += OnPaperSizesComboSelectionChanged;

            spnBottomMargin.ValueChanged += OnMarginSpinnerValueChanged;
            spnTopMargin.ValueChanged += OnMarginSpinnerValueChanged;
            spnRightMargin.ValueChanged += OnMarginSpinnerValueChanged;
            spnLeftMargin.ValueChanged += OnMarginSpinnerValueChanged;

            spnWidth.ValueChanged += OnPageSizeSpinnerValueChanged;
            spnHeight.ValueChanged += OnPageSizeSpinnerValueChanged;
        }

        void RFPrintPageSetupDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var context = DataContext as PageSetupInfo;
            if (context == null) return;
            // Reselects the combo entry whose media name matches the new context; leaves nothing
            // selected when the context has no media size or no listed size.
            cmbPaperSizes.SelectedItem = cmbPaperSizes.Items.OfType<KeyValuePair<string, System.Printing.PageMediaSize>>()
                                                .FirstOrDefault(
                                                    i => context.MediaSize != null && i.Value.PageMediaSizeName == context.MediaSize.PageMediaSizeName);
        }

        /// <summary>
        /// Writes the changed dimension first, so the context gets it even while the combo is
        /// driving the spinners. Then, when both dimensions are set, converts them through
        /// ToPageMediaSizeFromCmBasedSize and selects the combo entry with the same
        /// PageMediaSizeName.
        /// </summary>
        private void OnPageSizeSpinnerValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var pageSetupInfo = DataContext as PageSetupInfo;
            if (pageSetupInfo == null) return;
            if (sender == spnWidth)
            {
                pageSetupInfo.PageWidth = e.NewValue;
            }
            else if (sender == spnHeight)
            {
                pageSetupInfo.PageHeight = e.NewValue;
            }

            if (!_supressValueChangeEvent)
            {
                if (pageSetupInfo.PageWidth != null)
                {
                    if (pageSetupInfo.PageHeight != null)
                    {
                        double pWidth = pageSetupInfo.PageWidth.Value;
                        double pHeight = pageSetupInfo.PageHeight.Value;
                        var size = new Size(pWidth, pHeight);

                        var mSize = size.ToPageMediaSizeFromCmBasedSize();

                        cmbPaperSizes.SelectedItem = cmbPaperSizes.Items.OfType<KeyValuePair<string, System.Printing.PageMediaSize>>()
                                                .FirstOrDefault(
                                                    i => i.Value.PageMediaSizeName == mSize.PageMediaSizeName);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the new margin into the PageSetupInfo property matching the spinner that raised
        /// the event; any other sender changes nothing.
        /// </summary>
        private void OnMarginSpinnerValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var pageSetupInfo = DataContext as PageSetupInfo;
            if (pageSetupInfo == null) return;
            if (sender == spnTopMargin)
            {
                pageSetupInfo.TopMargin = e.NewValue;
            }
            else if (sender == spnLeftMargin)
            {
                pageSetupInfo.LeftMargin = e.NewValue;
            }
            else if (sender == spnRightMargin)
            {
                pageSetupInfo.RightMargin = e.NewValue;
            }
            else if (sender == spnBottomMargin)
            {
                pageSetupInfo.BottomMargin = e.NewValue;
            }
        }

        #endregion

        #region Buttons

        void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Values the spinner handlers already wrote stay in the context; this only reports
            // false.
            DialogResult = false;
            Close();
        }

        void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        #endregion

        /// <summary>
        /// Puts the chosen size's width and height, passed through ToCm, into the spinners. Entries
        /// named Unknown, or lacking a width or height, leave those spinners unchanged.
        /// </summary>
        private void OnPaperSizesComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //check if the selected item is null
            if (cmbPaperSizes.SelectedItem == null) return;

            _supressValueChangeEvent = true;

            var sItem = (KeyValuePair<string, System.Printing.PageMediaSize>)cmbPaperSizes.SelectedItem;

            //only a known paper size updates the width and height
            if (sItem.Value.PageMediaSizeName != System.Printing.PageMediaSizeName.Unknown)
            {
                if (sItem.Value.Width != null)
                    spnWidth.Value = sItem.Value.Width.Value.ToCm();
                if (sItem.Value.Height != null)
                    spnHeight.Value = sItem.Value.Height.Value.ToCm();
            }
            _supressValueChangeEvent = false;
        }
    }
}
