namespace VALNEVIK.Brivodex.RF.API.Core.Views
{
    /// <summary>
    /// The view of a workspace: the surface that shows and designs a report or form.
    /// </summary>
    public interface IRFView
    {
        void CleanObjects();
    }
}
