using VALNEVIK.Brivodex.RF.API.Core.Models;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;

namespace DesignerExample
{
    /// <summary>
    /// The workspace of the designer: the library's view with this program's data and serializer.
    /// </summary>
    public class ExampleWorkspace : RFWorkspaceViewModel<RFViewBase, ExampleDataViewModel>
    {
        private RFViewSerializer _serializer;

        public ExampleWorkspace(IRFServiceContext context, RFDataParameterCollection dataParameters)
            : base(context, dataParameters)
        {
        }

        protected override RFViewSerializer Serializer
        {
            get { return _serializer ?? (_serializer = new ExampleViewSerializer(this)); }
        }
    }

    /// <summary>
    /// Writes the workspace's view to its layout file and reads it back.
    /// </summary>
    public class ExampleViewSerializer : RFViewSerializer
    {
        public ExampleViewSerializer(IRFWorkspaceViewModel workspace)
            : base(workspace)
        {
        }
    }

    /// <summary>
    /// The data behind the view: the workspace's parameters only, as this designer shows no data.
    /// </summary>
    public class ExampleDataViewModel : IRFDataViewModel
    {
        public ExampleDataViewModel(IRFServiceContext context, RFDataParameterCollection dataParameters)
        {
            DataParameters = dataParameters;
        }

        public RFDataParameterCollection DataParameters { get; private set; }

        public void CleanObjects()
        {
            DataParameters = null;
        }
    }
}
