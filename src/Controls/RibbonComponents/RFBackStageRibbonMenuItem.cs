namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    /// <summary>
    /// Backstage checkable RF ribbon menu item.
    /// </summary>
    public class RFBackStageRibbonMenuItem : RFCheckableRibbonMenuItem
    {
    }
}
