namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A control that can be placed, moved and deleted on the design surface.
    /// </summary>
    public interface IDesignComponent : IRFControl
    {
        bool CanDesign { get; }

        bool CanDelete { get; set; }
    }
}
