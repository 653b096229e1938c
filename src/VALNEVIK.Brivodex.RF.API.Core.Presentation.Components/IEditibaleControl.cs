namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A control whose text the user edits in place on the design surface.
    /// </summary>
    public interface IEditibaleControl
    {
        bool IsEditing { get; set; }

        bool CanEdit { get; }

        void OnCancel();
    }
}
