namespace VALNEVIK.Brivodex.RF.API.Core.Models
{
    /// <summary>
    /// The host program's context that a workspace and its data view model are created with; the
    /// library hands it on without reading it.
    /// </summary>
    public interface IRFServiceContext
    {
    }
}
