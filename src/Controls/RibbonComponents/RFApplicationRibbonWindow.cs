namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using global::Fluent;
    using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
    using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;
    using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
    using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
    using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;
    using VALNEVIK.Brivodex.RF.Resources.Utilities;
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Base class for every window we create. We can extend this class to add up functionality to every window 
    /// for example can add up MVVM communication from here for every window
    /// </summary>
    public class RFApplicationRibbonWindow : RibbonWindow, IRFApplicationWindow
    {
        #region Static Properties.

        /// <summary>
        /// Property to show hover help for Ribbon items.
        /// </summary>
        public static readonly DependencyProperty HoverHelpIdProperty = DependencyProperty.RegisterAttached(
            "HoverHelpId",
            typeof(string),
            typeof(RFApplicationRibbonWindow),
            new UIPropertyMetadata(null, OnHoverHelpIdChanged));

        #endregion// End Static Properties.

        #region Fields.

        /// <summary>
        /// Close the window without validating.
        /// </summary>
        protected bool CloseWithoutPrompt;

        #endregion// End Fields.

        #region Constructors.

        /// <summary>
        /// Constructor.
        /// </summary>
        public RFApplicationRibbonWindow()
        {
            // Startup checks run on Loaded, so Show(workspace) must have set WorkspaceViewModel
            // before the window is shown or loading throws.
            this.Loaded += RFApplicationRibbonWindowLoaded;
        }
        #endregion// End Constructors.

        #region Methods.

        /// <summary>
        /// Handles the loaded event of the window.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event argument</param>
        private void RFApplicationRibbonWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Only forwards; subclasses override OnRibbonWindowLoded rather than handling Loaded
            // themselves.
            this.OnRibbonWindowLoded();
        }

        /// <summary>
        /// Triggered when ribbon window is loaded
        /// </summary>
        protected virtual void OnRibbonWindowLoded()
        {
            // A window shown through the parameterless Show() never gets a workspace, so it fails
            // here once it loads.
            if (this.WorkspaceViewModel == null)
            {
                throw new RFException("Workspace not provided!");
            }

            // Registration happens only after the workspace check passes, so a window that throws
            // here is never registered.
            RFApplicationService.RegisterWindow(this);
        }

        /// <summary>
        /// Get/Set  ViewModel
        /// </summary>
        public RFRibbonWindowViewModel ViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Create view model for the window
        /// </summary>
        /// <param name="workspace">Workspace</param>
        /// <returns>Returns RF Ribbon window view model</returns>
        protected virtual RFRibbonWindowViewModel CreateViewModel(IRFWorkspaceViewModel workspace)
        {
            // The base returns null, so Show(workspace) throws unless a subclass overrides this
            // and returns a view model.
            return null;
        }

        /// <summary>
        /// Get hover help from the dependency properties
        /// </summary>
        /// <param name="obj">Original source</param>
        /// <returns>Returns the key for hover help</returns>
        public static string GetHoverHelpId(DependencyObject obj)
        {
            return (string)obj.GetValue(HoverHelpIdProperty);
        }

        /// <summary>
        /// Set hover help from the dependency properties
        /// </summary>
        /// <param name="obj">Original source</param>
        /// <param name="value">Dependency event argument</param>
        public static void SetHoverHelpId(DependencyObject obj, string value)
        {
            obj.SetValue(HoverHelpIdProperty, value);
        }

        /// <summary>
        /// Triggered when hover help id is set for each controls
        /// </summary>
        /// <param name="dObj">original source</param>
        /// <param name="e">Event Argument</param>
        private static void OnHoverHelpIdChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = dObj as FrameworkElement;

            if (element == null)
            {
                return;
            }

            // Reads the value back from the element rather than using e.NewValue; both hold the
            // same key here.
            object hoverHelpKey = element.GetValue(HoverHelpIdProperty);

            // Clearing the id returns early, so an existing tooltip is left in place.
            if (hoverHelpKey == null)
            {
                return;
            }

            // The text before the first underscore is passed as the group, with the full key. For
            // example "Home_Paste" gives "Home" and "Home_Paste". A key with no underscore passes
            // the whole key both times.
            var hoverHelpItem = HoverHelpUtil.GetRibbonHoverHelp(hoverHelpKey.ToString().Split('_')[0], hoverHelpKey.ToString());

            if (hoverHelpItem == null)
            {
                return;
            }

            global::Fluent.ScreenTip tip = new ScreenTip()
            {
                Text = hoverHelpItem.Tooltip,
                Title = hoverHelpItem.Title
            };

            // This replaces any tooltip the element already had.
            element.ToolTip = tip;
        }

        /// <summary>
        /// Show window using view model.
        /// </summary>
        /// <param name="workspace">Requirement session</param>
        /// <param name="showAsDialog">Show as Dialog</param>
        public virtual void Show(IRFWorkspaceViewModel workspace, bool showAsDialog = false)
        {
            // A null workspace makes the call do nothing; the window is not shown and no error is
            // raised.
            if (workspace != null)
            {
                this.WorkspaceViewModel = workspace;
                // The workspace is stored before CreateViewModel runs, so an override can read
                // WorkspaceViewModel.
                this.ViewModel = this.CreateViewModel(workspace);

                if (this.ViewModel == null)
                {
                    throw new RFException("View model is not provided.");
                }

                // DataContext is set before LoadWorkspace, so bindings made while loading see the
                // view model.
                this.DataContext = ViewModel;

                this.LoadWorkspace(workspace);

                if (showAsDialog)
                {
                    // ShowDialog blocks until the window closes, so code after Show(workspace,
                    // true) runs after closing.
                    this.ShowDialog();
                }
                else
                {
                    this.Show();
                }
            }
        }

        /// <summary>
        /// Default implementation of show not present in base
        /// </summary>
        public virtual void Show()
        {
            ((Window)this).Show();
        }

        /// <summary>
        /// Place to load workspace content
        /// </summary>
        /// <param name="workspace">Workspace</param>
        protected virtual void LoadWorkspace(IRFWorkspaceViewModel workspace)
        {
        }

        /// <summary>
        /// The work space that this window is handling
        /// </summary>
        public IRFWorkspaceViewModel WorkspaceViewModel
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set title of the window
        /// </summary>
        /// <param name="title">Ribbon Title</param>
        public virtual void SetRibbonTitle(string title)
        {
            // The format only passes the title through; a null title gives an empty string.
            this.Title = string.Format("{0}", title);
        }

        /// <summary>
        /// Invokes before closing this window     
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // base.OnClosing raises Closing first, so clean-up runs only when no override or
            // Closing handler has cancelled the close.
            base.OnClosing(e);

            if (e.Cancel == false)
            {
                // The DataContext is cleared before the workspace objects are cleaned, so bindings
                // stop reading the view model first.
                this.DataContext = null;
                RFApplicationService.UnRegisterWindow(this);   
                if (this.WorkspaceViewModel != null)
                {
                    this.WorkspaceViewModel.CleanObjects();
                    this.WorkspaceViewModel = null;
                }
            }
        }

        /// <summary>
        /// Trigger when window closed.
        /// </summary>
        /// <param name="e">Window event argument</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Forces a collection after each window closes so the released workspace objects can
            // be reclaimed.
            System.GC.Collect();
        }

        /// <summary>
        /// Close the window with message validation.
        /// </summary>
        /// <param name="closeWithoutPrompt">When true does not prompt message.</param>
        public void CloseWindow(bool closeWithoutPrompt)
        {
            // Set before Close so the closing logic can read it.
            this.CloseWithoutPrompt = closeWithoutPrompt;
            this.Close();
        }

        #endregion// End Methods.

        #region IRFApplicationWindow Members

        bool IRFApplicationWindow.IsActive
        {
            get { return this.IsActive; }
        }

        bool IRFApplicationWindow.IsFocused
        {
            get { return this.IsFocused; }
        }

        void IRFApplicationWindow.Close()
        {
            this.Close();
        }

        #endregion// End IRFApplicationWindow Members
    }
}
