namespace VALNEVIK.Brivodex.RF.API.Core.ViewModels
{
    /// <summary>
    /// A view model of the report framework that can release what it holds.
    /// </summary>
    public interface IRFViewModelBase
    {
        void CleanObjects();
    }
}
