/*
 * Contract for controls that run an action when their key tip is executed.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Base
{
    public interface IKeyTipControl
    {
        void ExecuteKeyTip();
    }
}
