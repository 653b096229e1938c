namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A control that the selection service can select.
    /// </summary>
    public interface ISelectableComponent
    {
        bool CanSelect { get; }

        bool IsSelected { get; set; }
    }
}
