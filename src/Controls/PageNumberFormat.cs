/*
 * Page-number formats, each with readable text in its Description attribute: None, "Page 1" or
 * "Page 1 of n".
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public enum PageNumberFormat
    {
        [System.ComponentModel.Description("None")]
        None,

        [System.ComponentModel.Description("Page 1")]
        Page1,

        [System.ComponentModel.Description("Page 1 of n")]
        Page1ofN
    }
}
