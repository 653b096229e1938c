/*
 * Tooltip kinds: None, plain Tooltip, Error and Warning.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public enum RFTooltipType
    {
        None,
        Tooltip,
        Error,
        Warning
    }
}
