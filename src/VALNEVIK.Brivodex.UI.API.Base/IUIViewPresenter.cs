namespace VALNEVIK.Brivodex.UI.API.Base
{
    /// <summary>
    /// The host program's presenter of views, handed to RFApplicationService.UIViewPresenter; the
    /// library keeps it for the program without calling it.
    /// </summary>
    public interface IUIViewPresenter
    {
    }
}
