/*
 * Named page margin presets; None is explicitly 0, so it is the default value.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public enum PageMarginName
    {
        None = 0,
        Normal,
        Narrow,
        Moderate,
        Wide,
        Custom
    }
}
