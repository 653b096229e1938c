/*
 * Internal watermark choice: NO, Text or Picture.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs
{
    internal enum WaterMarkType
    {
        NO,
        Text,
        Picture
    }
}
