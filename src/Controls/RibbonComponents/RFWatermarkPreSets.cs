/*
 * Four watermark preset choices: two Confidential and two Disclaimers variants.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public enum RFWatermarkPreSets
    {
        Confidential_1,
        Confidential_2,
        Disclaimers_1,
        Disclaimers_2
    }
}
