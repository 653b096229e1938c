namespace VALNEVIK.Brivodex.RF.API.Core.Views
{
    /// <summary>
    /// How a view is shown: designed, or only viewed.
    /// </summary>
    public enum ViewMode
    {
        View,
        Design,
        Viewing = View
    }
}
