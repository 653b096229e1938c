/*
 * Whether a spinner works with Integer or Decimal numbers.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public enum SpinnerNumericType
    {
        Integer,
        Decimal
    }
}
