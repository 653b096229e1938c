/*
 * Generic base for a workspace that pairs a view of type V with a data view model of type DVM. The
 * view, print view, data view model and undo manager are each created lazily on first read. The
 * public two-argument constructor also builds a service container holding a command service and a
 * selection service that wraps the view. Save and Load hand the view to the subclass's Serializer,
 * clearing the selection before saving and invalidating layout after loading. The export and
 * e-mail members are defaults that return false or do nothing. The base class holds the printing
 * scale, raising PrintingScalePercentageChanged on each change, and the print-mode delegates.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Windows;

    using VALNEVIK.Brivodex.RF.API.Core;
    using VALNEVIK.Brivodex.RF.API.Core.Models;
    using VALNEVIK.Brivodex.RF.API.Core.Services;
    using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
    using VALNEVIK.Brivodex.RF.API.Core.Views;
    using VALNEVIK.Brivodex.RF.API.Undo;
    using VALNEVIK.Brivodex.RF.Core.Presentation.Documents;
    using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
    using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
    using VALNEVIK.Brivodex.RF.Core.Presentation.Views;
    using VALNEVIK.Brivodex.UI.Utilities;
    
    /// <summary>
    /// RFWorkspaceViewModel provides a base class of the MVC model of the RF framework.
    /// </summary>
    /// <typeparam name="V">the view type</typeparam>
    /// <typeparam name="DVM">the data view model type</typeparam>
    public abstract class RFWorkspaceViewModel<V, DVM> : RFWorkspaceViewModelBase
        , IRFWorkspaceViewModel, IServiceProvider
        where V : class, IRFView
        where DVM : class, IRFDataViewModel
    {
        #region RF MVC Private Members

        /// <summary>
        /// hold the view, use the View property to get it
        /// </summary>
        private IRFView _view;

        #endregion

        #region Protected Fields

        /// <summary>
        /// Gets a message box instance
        /// </summary>
        protected readonly IMessageBoxAlert RfMessageBox;

        #endregion

        #region RF MVC Serialization

        /// <summary>
        /// Gets serializer
        /// </summary>
        protected abstract RFViewSerializer Serializer { get; }

        #endregion

        #region Construction

        /// <summary>
        /// Read through CompanyFileDisplayName, which never returns null.
        /// </summary>
        private string _companyFileDisplayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RFWorkspaceViewModel" /> class.
        /// use the ctor when we can ensure it is being constructed in STA thread.
        /// it will create a message box instance which need STA thread.
        /// </summary>
        protected RFWorkspaceViewModel()
            : this(null, (RFDataParameterCollection)null)
        {
        }

        /// <summary>
        /// The parameterless constructor chains here with both arguments null; the cast there
        /// selects this overload rather than the message-box one.
        /// </summary>
        protected RFWorkspaceViewModel(IRFServiceContext context, RFDataParameterCollection dataParameters)
        {
            //if this was constructed from ReportSamplingOptimizer then all async calls and objects are going to fail
            if (dataParameters != null && dataParameters.ContainsKey("ReportSamplingOptimizerKey") && (bool)dataParameters["ReportSamplingOptimizerKey"])
            {
                // With ReportSamplingOptimizerKey set to true, the constructor stops here: no
                // service container, local services, context, parameters or message box are set.
                // The stored value must be a bool, or the cast throws InvalidCastException.
                return;
            }

            // The container must exist before AddLocalServices adds to it. Context and
            // DataParameters are set first, so they are already in place when AddLocalServices
            // reads View, which creates the view through the virtual CreateView during
            // construction.
            this.SrvContainer = new ServiceContainer();
            this.DataParameters = dataParameters;
            this.Context = context;
            this.AddLocalServices();

            this.RfMessageBox = new MessageBoxAlert();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RFWorkspaceViewModel" /> class.
        /// </summary>
        /// <param name="messageBoxAlert">MessageBoxAlert instance for ctor without MTA issue</param>
        protected internal RFWorkspaceViewModel(IRFServiceContext context, IMessageBoxAlert messageBoxAlert)
        {
            // This constructor creates no service container or local services, so SelectionSrv
            // stays null and ClearSelection does nothing.
            this.Context = context;
            this.RfMessageBox = messageBoxAlert;
        }

        #endregion Construction

        /// <summary>
        /// Gets or sets a value for the companies' name to be used when exporting PDF or EML reports
        /// </summary>
        public string CompanyFileDisplayName
        {
            // A null or never-set value reads back as an empty string.
            get { return this._companyFileDisplayName ?? (this._companyFileDisplayName = string.Empty); }
            set { this._companyFileDisplayName = value; }
        }

        /// <summary>
        /// Adds the local services.
        /// </summary>
        private void AddLocalServices()
        {
            // Initializes the view's command service.
            this.CommandSrv = new DesignerCommandService(this);
           
            
            // Registered under the interface type, so callers look it up with
            // GetService(typeof(IRFCommandService)).
            this.SrvContainer.AddService(typeof(IRFCommandService), this.CommandSrv);

            // Initializes the workspace's selection service manager.
            this.SelectionSrv = new ComponentSelectionService(View as RFViewBase);
            
            
            // Reading View just above creates the view if needed, so the selection service is
            // built around this workspace's own view. The cast yields null if that view is not an
            // RFViewBase.
            this.SrvContainer.AddService(typeof(IRFComponentSelectionService), this.SelectionSrv);
        }

        protected DesignerCommandService CommandSrv { get; private set; }

        protected ComponentSelectionService SelectionSrv { get; private set; }

        public RFDataParameterCollection DataParameters { get; protected set; }

        public IRFServiceContext Context { get; protected set; }

        public virtual IRFView View
        {
            get
            {
                // Created on first read and put in Viewing mode. The view must derive from
                // RFViewBase, or the cast throws InvalidCastException.
                if (this._view == null)
                {
                    this._view = this.CreateView();

                    ((RFViewBase)this._view).Mode = ViewMode.Viewing;
                }

                return this._view;
            }
        }

        protected bool ViewHasData
        {
            get
            {
                // True only for report views that report HasData; other view types count as having
                // no data.
                return this.View != null && this.View is VALNEVIK.Brivodex.RF.API.Reports.Views.IReportView && (this.View as VALNEVIK.Brivodex.RF.API.Reports.Views.IReportView).HasData;
            }
        }

        public void SetViewMode(ViewMode mode)
        {
            ((RFViewBase)View).Mode = mode;
        }

        private IRFPrintView _printView;

        public virtual IRFPrintView PrintView
        {
            // Created on first read as an RFPrintView, unless a subclass overrides this property.
            get { return this._printView ?? (this._printView = new RFPrintView()); }
        }

        /// <summary>
        /// Builds the print view's pages again from the view, at PrintingScalePercentage.
        /// </summary>
        public virtual void ShowPreview()
        {
            // Only an RFPrintView can be rebuilt; any other print view supplied by an override is
            // left as it is.
            var printView = this.PrintView as RFPrintView;
            if (printView != null)
            {
                printView.RefreshDocument();
            }
        }

        public virtual void ShowPreview(ViewMode usedMode) { }

        private IRFDataViewModel _dataViewModel;

        public virtual IRFDataViewModel DataViewModel
        {
            get
            {
                // DVM must have a public constructor taking the service context and the data
                // parameters; both are passed as stored, and either may be null.
                return this._dataViewModel ?? (this._dataViewModel
                   = Activator.CreateInstance(typeof(DVM), this.Context, this.DataParameters) as IRFDataViewModel);
            }
        }

        public virtual void Bind()
        {
            ((FrameworkElement)this.View).DataContext = this;
            ((FrameworkElement)this.PrintView).DataContext = this;
        }

        /// <summary>
        /// Setting the same DataContext again would raise no change, so it is cleared first to make
        /// the bindings re-evaluate.
        /// </summary>
        public virtual void Rebind()
        {
            ((FrameworkElement)this.View).DataContext = null;
            ((FrameworkElement)this.PrintView).DataContext = null;
            this.Bind();
        }

        protected virtual IRFView CreateView()
        {
            // The default needs V to have a public parameterless constructor.
            return Activator.CreateInstance<V>();
        }

        /// <summary>
        /// Clearing the selection first means the view is written with nothing selected. Without a
        /// Serializer, nothing is written and no error is raised.
        /// </summary>
        public virtual void Save(string fileName)
        {
            this.ClearSelection();

            if (this.Serializer != null)
            {
                this.Serializer.SaveViewToFile(this.View as RFViewBase, fileName);
            }
        }

        public virtual void Save(Stream streamName)
        {
            this.ClearSelection();

            if (this.Serializer != null)
            {
                this.Serializer.SaveViewToStream(this.View as RFViewBase, streamName);
            }
        }

        protected void ClearSelection()
        {
            if (this.SelectionSrv != null)
            {
                this.SelectionSrv.ClearSelection();
            }
        }

        /// <summary>
        /// After loading, layout is invalidated and SyncViews runs. The stream overload below does
        /// not call SyncViews.
        /// </summary>
        public virtual void Load(string rfFilePath)
        {
            if (this.Serializer != null)
            {
                this.Serializer.LoadView(this.View as RFViewBase, rfFilePath);

                this.DoArrange(this.View as RFViewBase);

                this.SyncViews();
            }
        }

        /// <summary>
        /// Hook run after loading from a file; it does nothing by default.
        /// </summary>
        public virtual void SyncViews() { }

        public virtual void Load(Stream viewStream)
        {
            if (this.Serializer != null)
            {
                RFViewBase view = this.View as RFViewBase;
                this.Serializer.LoadView(view, viewStream);
                this.DoArrange(view);
            }
        }

        /// <summary>
        /// Marks the view's body and the view itself for new measure and arrange passes, so the
        /// loaded content gets laid out.
        /// </summary>
        protected virtual void DoArrange(RFViewBase view)
        {
            if (view != null)
            {
                view.ViewParts.Body.InvalidateArrange();
                view.ViewParts.Body.InvalidateMeasure();
                view.InvalidateArrange();
                view.InvalidateMeasure();
            }
        }

        public virtual void Shrink1Page() { }

        /// <summary>
        /// Only a change of scale rebuilds the preview, and the setter raises
        /// PrintingScalePercentageChanged before ShowPreview runs. For example, going from 100 to
        /// 75 rebuilds once, and a second 75 does nothing.
        /// </summary>
        public virtual void ScalePreviewPage(int scale)
        {
            if (this.PrintingScalePercentage != scale)
            {
                this.PrintingScalePercentage = scale;
                this.ShowPreview();
            }
        }

        #region IServiceProvider members

        protected ServiceContainer SrvContainer { get; private set; }
        
        /// <summary>
        /// These members use SrvContainer, which only the public two-argument constructor creates.
        /// </summary>
        public virtual void AddService(Type serviceType, object serviceInstance)
        {
            this.SrvContainer.AddService(serviceType, serviceInstance);
        }

        public virtual void RemoveService(Type serviceType)
        {
            this.SrvContainer.RemoveService(serviceType);
        }

        public virtual bool ContainsService(Type serviceType)
        {
            return this.SrvContainer.GetService(serviceType) != null;
        }

        public object GetService(Type serviceType)
        {
            return this.SrvContainer.GetService(serviceType);
        }

        #endregion IServiceProvider members

        #region IRFWorkspaceViewModel Members

        string _cusName = string.Empty;
        /// <summary>
        /// Falls back to Name while no custom name is set, so it reads "Document" by default.
        /// </summary>
        public virtual string CustomName
        {
            get
            {
                if (string.IsNullOrEmpty(this._cusName))
                {
                    return this.Name;
                }

                return this._cusName;
            }
            set
            {
                this._cusName = value;
            }
        }

        string _cusDescription = string.Empty;

        public virtual string CustomDescription
        {
            get
            {
                // Falls back to Description only when both the custom name and the custom
                // description are empty. With a custom name but no custom description, it returns
                // an empty string.
                if (string.IsNullOrEmpty(this._cusName) && string.IsNullOrEmpty(this._cusDescription))
                {
                    return this.Description;
                }

                return this._cusDescription;

            }
            set
            {
                this._cusDescription = value;
            }
        }

        public bool IsCustom
        {
            // Depends on the custom name only.
            get { return !string.IsNullOrEmpty(this._cusName); }
        }

        public virtual string Name
        {
            get { return "Document"; }
        }

        public virtual string Description
        {
            get { return string.Empty; }
        }

        public string LastErrorMessage { get; protected set; }

        /// <summary>
        /// The export and e-mail members below are defaults: the bool ones return false and the
        /// void ones do nothing until a subclass overrides them.
        /// </summary>
        public virtual bool SaveAsXps(string fileName)
        {
            return false;
        }

        public virtual bool SaveAsXps(string fileName, bool autoOpen, bool convertToPDF)
        {
            return false;
        }

        public virtual bool SaveAsPDF(string fileName)
        {
            return false;
        }

        public virtual bool SaveAsPDF(string fileName, bool autoOpen)
        {
            return false;
        }

        public virtual void SaveAsCSV(string fileName) { }

        public virtual void SaveAsTSV(string fileName) { }

        public virtual bool SaveAsXLS(string fileName)
        {
            return false;
        }

        public virtual void SaveAsXLS()
        {
            // nothing to do
        }

        public virtual bool SendEmail()
        {
            return false;
        }

        public virtual bool SendEmail(SendToEmailType fileType)
        {
            return false;
        }

        #endregion IRFWorkspaceViewModel Members

        private IUndoManager _undoMgr;

        public IUndoManager UndoMgr
        {
            // Created on first read, and created again after CleanObjects drops it.
            get { return this._undoMgr ?? (this._undoMgr = new UndoManager()); }
        }
        
        /// <summary>
        /// Disposing does the same as CleanObjects.
        /// </summary>
        public void Dispose()
        {
            this.CleanObjects();
        }

        /// <summary>
        /// Only a view and data view model that were already created are cleaned. Reading UndoMgr
        /// here creates a manager if none exists, so Reset always has one; the field is then
        /// cleared.
        /// </summary>
        public virtual void CleanObjects()
        {
            if (this._view != null)
            {
                this._view.CleanObjects();
            }

            if (this._dataViewModel != null)
            {
                this._dataViewModel.CleanObjects();
            }

            this.UndoMgr.Reset();
            this._undoMgr = null;
        }
    }

    /// <summary>
    /// RFWorkspaceViewModelBase provides a place for common events to be defined that are used for all framework workspaces.
    /// </summary>
    public abstract class RFWorkspaceViewModelBase
    {
        /// <summary>
        /// TemporaryModeChange will be triggered when printing, previewing, printer setting dialog opned in report view
        /// </summary>
        public DelegateTemporaryModeChange TemporaryModeChange;

        /// <summary>
        /// RevertModeChange will be triggered when printing complete, preview canceled, printer setting dialog closed in report view
        /// </summary>
        public DelegateRevertModeChange RevertModeChange;

        #region Printing

        /// <summary>
        /// Scale the printed output, set to 100 for 100% 
        /// </summary>
        public int PrintingScalePercentage
        {
            get { return this._PrintingScalePercentage; }
            set
            {
                // Assigning the current value does nothing. Otherwise the new value is stored
                // before the event is raised, so handlers that read the property see it.
                if (this._PrintingScalePercentage == value)
                {
                    return;
                }
                this._PrintingScalePercentage = value;
                if (this.PrintingScalePercentageChanged != null)
                {
                    var e = new RFPrintingScalePercentageEventArgs(this._PrintingScalePercentage);
                    this.PrintingScalePercentageChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Any value other than Scaling.Normal counts as scaled.
        /// </summary>
        protected bool HasScaling { get { return this.PrintingScalePercentage != Scaling.Normal; } }

        public event EventHandler<RFPrintingScalePercentageEventArgs> PrintingScalePercentageChanged;

        /// <summary>
        /// Starts at Scaling.Normal, so HasScaling is false until a different scale is set.
        /// </summary>
        int _PrintingScalePercentage = Scaling.Normal;
        #endregion Printing

        #region Delegates

        public delegate void DelegateRevertModeChange();
        public delegate bool DelegateTemporaryModeChange();

        #endregion Delegates

    }

    /// <summary>
    /// Carries the new scale value at the time of the change.
    /// </summary>
    public class RFPrintingScalePercentageEventArgs : EventArgs
    {
        public RFPrintingScalePercentageEventArgs(int printingScalePercentage)
        {
            this.PrintingScalePercentage = printingScalePercentage;
        }
        public int PrintingScalePercentage { get; set; }
    }
}
