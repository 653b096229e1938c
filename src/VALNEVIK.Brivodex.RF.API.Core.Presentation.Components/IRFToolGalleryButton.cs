namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A gallery of tool items; its selection is cleared once a tool has been used.
    /// </summary>
    public interface IRFToolGalleryButton
    {
        void ClearSelection();
    }
}
