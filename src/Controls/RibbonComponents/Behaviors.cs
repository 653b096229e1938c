/*
 * Two behavior choices for ribbon components: Default and PrintScale.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public enum Behaviors
    {
        Default,
        PrintScale
    }
}
