/*
 * Value kinds for a ribbon combo box item: four numeric kinds, String or Custom.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
    public enum RibbonComboBoxItemType
    {
        Double,
        Numeric,
        Integer,
        Currency,
        String,
        Custom
    }
}
