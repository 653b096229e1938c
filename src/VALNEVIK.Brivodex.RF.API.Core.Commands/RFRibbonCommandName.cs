/*
 * Members without an initializer number themselves from 0 in declaration order, and every member
 * with one reuses an earlier member's value, so the enum adds names but no new values.
 */
namespace VALNEVIK.Brivodex.RF.API.Core.Commands
{
    /// <summary>
    /// The commands that the ribbon sends through the command service. The design surface handles
    /// the same commands under its own names, which share the ribbon name's value.
    /// </summary>
    public enum RFRibbonCommandName
    {
        /// <summary>
        /// As the first member, NullCommand is 0, the default of this type, so an unset field of
        /// this type reads as NullCommand.
        /// </summary>
        NullCommand,

        /// <summary>
        /// Adding or moving a member in this block renumbers every member after it. The aliases
        /// below name their targets, so they follow, but any number stored outside the enum would
        /// not.
        /// </summary>
        Exit,
        Print,

        Cut,
        Copy,
        Paste,
        Delete,
        SelectAll,

        InsertField,
        InsertPicture,
        InsertTextBox,
        InsertShape,

        SetFontName,
        SetFontSize,
        SetForegroundColor,
        SetBackgroundColor,
        SetTextBold,
        SetTextItalics,
        SetTextUnderLine,
        SetTextLeftAligned,
        SetTextCentreAligned,
        SetTextRightAligned,
        SetBorderColor,
        SetBorderWeight,

        /// <summary>
        /// These four are 24 to 27 counting from NullCommand; SetOrder below is also 24.
        /// </summary>
        SetOrderBringToFront,
        SetOrderBringForward,
        SetOrderSendBackward,
        SetOrderSendToBack,

        SetAlignments,
        SetAlignLeft,
        SetAlignCentre,
        SetAlignRight,
        SetAlignTop,
        SetAlignMiddle,
        SetAlignBottom,

        ArrangeHorizontal,
        ArrangeVertical,

        SetPageBackgroundColor,
        SetPageWaterMark,
        /// <summary>
        /// Neither the page setup and zoom members from here to the end nor Exit and Print have a
        /// surface name.
        /// </summary>
        ShowPageSetupDialog,
        SetPageMargin,
        SetPageOrientation,
        SetPageSize,

        IncreasePageZoom,
        SetZoomToOnePage,
        SetZoomToTwoPages,
        SetZoomToPageWidth,
        SetZoomTo100Percent,
        GoToNextPage,
        GoToPreviousPage,

        // The order button's parent asks whether the order commands can run.
        SetOrder = SetOrderBringToFront,

        // The names the design surface handles.
        CutCommand = Cut,
        /// <summary>
        /// Two names sharing a value cannot both be case labels in one switch, and converting such
        /// a value to a string may give either name.
        /// </summary>
        CopyCommand = Copy,
        PasteCommand = Paste,
        DeleteCommand = Delete,
        SelectAllCommand = SelectAll,
        InsertFieldCommand = InsertField,
        /// <summary>
        /// For example, InsertImageCommand equals InsertPicture, which is 9.
        /// </summary>
        InsertImageCommand = InsertPicture,
        InsertTextBoxCommand = InsertTextBox,
        InsertShapeCommand = InsertShape,
        SetTextFontNameCommand = SetFontName,
        SetTextFontSizeCommand = SetFontSize,
        SetTextColorCommand = SetForegroundColor,
        SetTextBackgroundCommand = SetBackgroundColor,
        SetTextBoldCommand = SetTextBold,
        SetTextItalicsCommand = SetTextItalics,
        SetTextUnderLineCommand = SetTextUnderLine,
        SetLeftAlignCommand = SetTextLeftAligned,
        SetCenterAlignCommand = SetTextCentreAligned,
        SetRightAlignCommand = SetTextRightAligned,
        SetBorderColorCommand = SetBorderColor,
        SetBorderWeightCommand = SetBorderWeight,
        BringToFrontCommand = SetOrderBringToFront,
        SendForwardCommand = SetOrderBringForward,
        SendBackwardCommand = SetOrderSendBackward,
        SendToBackCommand = SetOrderSendToBack,
        AlignCommand = SetAlignments,
        AlignLeftsCommand = SetAlignLeft,
        AlignCentersCommand = SetAlignCentre,
        AlignRightsCommand = SetAlignRight,
        AlignTopsCommand = SetAlignTop,
        AlignMiddlesCommand = SetAlignMiddle,
        AlignBottomsCommand = SetAlignBottom,
        ArrangeHorizontalPosition = ArrangeHorizontal,
        ArrangeVerticalPosition = ArrangeVertical,
        SetPageColorCommand = SetPageBackgroundColor,
        SetPageWatermarkCommand = SetPageWaterMark
    }
}
