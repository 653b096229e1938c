/*
 * Lists four Code 128 sub-type choices, named A, B, BC and C.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public enum RFCode128SubType
    {
        A,
        B,
        BC,
        C
    }
}
