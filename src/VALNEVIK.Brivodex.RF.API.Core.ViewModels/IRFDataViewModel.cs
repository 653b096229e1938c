using VALNEVIK.Brivodex.RF.API.Core.Models;

namespace VALNEVIK.Brivodex.RF.API.Core.ViewModels
{
    /// <summary>
    /// The data behind a workspace's view. A concrete data view model has a public constructor
    /// taking (IRFServiceContext, RFDataParameterCollection).
    /// </summary>
    public interface IRFDataViewModel : IRFViewModelBase
    {
        RFDataParameterCollection DataParameters { get; }
    }
}
