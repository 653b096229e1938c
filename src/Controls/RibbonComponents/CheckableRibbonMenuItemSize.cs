/*
 * Size choices, Small or Large, for a checkable ribbon menu item.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public enum CheckableRibbonMenuItemSize
    {
        Small,
        Large
    }
}
