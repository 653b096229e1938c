/*
 * Popup kinds: None, plain Popup, Error, Warning and Information.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public enum RFPopupType
    {
        None,
        Popup,
        Error,
        Warning,
        Information
    }
}
