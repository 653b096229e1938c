using System;
using System.Diagnostics;
using System.ComponentModel;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VALNEVIK.Brivodex.RF.Resources.Utilities;
using Microsoft.Windows.Controls.Ribbon;
using System.Windows.Threading;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Windows
{
    /// <summary>
    /// Base RFRibbonWindow
    /// </summary>
    public class RFRibbonWindow : RibbonWindow, IRFApplicationWindow
    {
        #region ConstFiels

        public static readonly DependencyProperty HoverHelpTagProperty;
        private static readonly RibbonItemImageSourceConverter RibbonItemImageSourceConverter;
        protected bool CloseWithoutPrompt;

        /// <summary>
        /// Handlers are attached per instance and detached again on unload.
        /// </summary>
        public RFRibbonWindow()
        {
            Loaded += RFRibbonWindow_Loaded;
            Unloaded += RFRibbonWindow_Unloaded;
        }

        /// <summary>
        /// Handles the Unloaded event of the RFRibbonWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RFRibbonWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            Loaded -= RFRibbonWindow_Loaded;
            Unloaded -= RFRibbonWindow_Unloaded;
        }

        #endregion

        #region Constructors

        static RFRibbonWindow()
        {
            // Attached property; setting it on a ribbon item fills that item's tooltip from the
            // hover help lookup.
            HoverHelpTagProperty = DependencyProperty.RegisterAttached("HoverHelpTag", typeof(string), typeof(RFRibbonWindow), new UIPropertyMetadata(null, OnHoverHelpTagChanged));
            RibbonItemImageSourceConverter = new RibbonItemImageSourceConverter();

            // Class-level binding, so the Close command closes any window of this type without
            // per-instance wiring.
            CommandManager.RegisterClassCommandBinding(typeof(RFRibbonWindow), new CommandBinding(ApplicationCommands.Close, CloseApplicationExecuted));
        }

        private static void CloseApplicationExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            // Senders that are not ribbon windows are left unhandled so the command keeps routing.
            var window = sender as RibbonWindow;
            if (window != null)
            {
                args.Handled = true;
                window.Close();
            }
        }


        #endregion

        #region Win Event Handles
        /// <summary>
        /// Handles the Loaded event of the window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        void RFRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //1. Check the window
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // Skipped in the designer, where no workspace exists and OnRibbonWindowLoded would
                // throw.
                return;
            }

            //2. Process the window on loaded event
            OnRibbonWindowLoded();

            //Trying to work out the first load and transfer the size... 
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Queued after loading: the window is grown by 5 units and measured, then restored
                // and measured again, forcing a fresh layout pass at the real size.
                Size totalSize = new Size(this.ActualWidth, this.ActualHeight);
                Width = totalSize.Width + 5;
                Height = totalSize.Height + 5;
                Measure(new Size(ActualWidth + 5, ActualHeight + 5));
                Width = totalSize.Width;
                Height = totalSize.Height;
                Measure(totalSize);
            }
            ));
        }

        /// <summary>
        /// Handles the OnHoverHelpTagChanged event of the dependency object.
        /// </summary>
        /// <param name="dObj">The d object.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnHoverHelpTagChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            //Check the dependency object
            var uiElment = dObj as FrameworkElement;
            if (uiElment == null)
            {
                return;
            }
            // Reads the current value rather than the event's new value; clearing the tag leaves
            // an already set tooltip in place.
            var hoverTag = uiElment.GetValue(HoverHelpTagProperty);
            if (hoverTag == null)
            {
                return;
            }
            // The text before the first underscore is passed as the group key and the whole tag as
            // the item key; a tag like "File_Open" gives "File" and "File_Open".
            var hoverHelp = HoverHelpUtil.GetRibbonHoverHelp(hoverTag.ToString().Split('_')[0], hoverTag.ToString());
            if (hoverHelp == null)
            {
                return;
            }

            // The tooltip image uses the small image, falling back to the large one when the small
            // one is null.
            var ImageSourceBinding = new MultiBinding()
            {
                Converter = RibbonItemImageSourceConverter,
            };
            ImageSourceBinding.Bindings.Add(new Binding("SmallImageSource")
            {
                RelativeSource =
                    new RelativeSource(RelativeSourceMode.Self)
            });
            ImageSourceBinding.Bindings.Add(new Binding("LargeImageSource")
            {
                RelativeSource =
                    new RelativeSource(RelativeSourceMode.Self)
            });
            // Each ribbon type gets its own branch because the tooltip properties are declared per
            // type, not on a shared base.
            if (dObj is RibbonButton)
            {
                var ribbonButton = (RibbonButton)dObj;
                ribbonButton.ToolTipDescription = hoverHelp.Tooltip;
                ribbonButton.ToolTipTitle = hoverHelp.Title;
                ribbonButton.SetBinding(RibbonButton.ToolTipImageSourceProperty, ImageSourceBinding);
            }
            else if (dObj is RibbonMenuButton)
            {
                var ribbonButton = (RibbonMenuButton)dObj;
                ribbonButton.ToolTipDescription = hoverHelp.Tooltip;
                ribbonButton.ToolTipTitle = hoverHelp.Title;
                ribbonButton.SetBinding(RibbonButton.ToolTipImageSourceProperty, ImageSourceBinding);
            }
            else if (dObj is RibbonMenuItem)
            {
                var ribbonMenuItem = (RibbonMenuItem)dObj;
                ribbonMenuItem.ToolTipDescription = hoverHelp.Tooltip;
                ribbonMenuItem.ToolTipTitle = hoverHelp.Title;
                // Menu items keep their icon in ImageSource, so they bind to that instead of the
                // small and large images.
                var imageSourceBinding = new Binding("ImageSource") { Source = ribbonMenuItem }; //Note that the menu icon is actullay image source !!!
                ribbonMenuItem.SetBinding(RibbonMenuItem.ToolTipImageSourceProperty, imageSourceBinding);
            }
            else if (dObj is RibbonToggleButton)
            {
                var ribboonToggleButton = (RibbonToggleButton)dObj;
                ribboonToggleButton.ToolTipDescription = hoverHelp.Tooltip;
                ribboonToggleButton.ToolTipTitle = hoverHelp.Title;
                ribboonToggleButton.SetBinding(RibbonToggleButton.ToolTipImageSourceProperty, ImageSourceBinding);
            }
            else if (dObj is RibbonRadioButton)
            {
                var ribbonRadioButton = (RibbonRadioButton)dObj;
                ribbonRadioButton.ToolTipDescription = hoverHelp.Tooltip;
                ribbonRadioButton.ToolTipTitle = hoverHelp.Title;
                ribbonRadioButton.SetBinding(RibbonRadioButton.ToolTipImageSourceProperty, ImageSourceBinding);
            }
            else
            {
                // Any other element gets a plain RibbonToolTip without an image.
                var toolTip = new RibbonToolTip { Title = hoverHelp.Title, Description = hoverHelp.Tooltip };
                uiElment.ToolTip = toolTip;
            }

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The View model for the window.
        /// </summary>
        public RFRibbonWindowViewModel ViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// When the window is loaded...
        /// </summary>
        protected virtual void OnRibbonWindowLoded()
        {
            // Show must have set WorkspaceViewModel before loading; a window shown by other means
            // fails here.
            if (WorkspaceViewModel == null) throw new RFException("Workspace not provided!");
            RFApplicationService.RegisterWindow(this);
            UpdateLayout();

        }

        /// <summary>
        /// To create the View Model for the window, override this methoed and return the right view model that you needs.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        protected virtual RFRibbonWindowViewModel CreateViewModel(IRFWorkspaceViewModel workspace)
        {
            // Returns null by default, and Show throws when it gets null, so derived windows must
            // override this.
            return null;
        }

        #endregion

        #region Attach Dependancy Properties
        public static string GetHoverHelpTag(DependencyObject obj)
        {
            return (string)obj.GetValue(HoverHelpTagProperty);
        }

        public static void SetHoverHelpTag(DependencyObject obj, string value)
        {
            obj.SetValue(HoverHelpTagProperty, value);
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// To show the window
        /// </summary>
        /// <param name="workspace">The RFWorkspaceViewModel</param>
        /// <param name="showAsDialog"></param>
        public virtual void Show(IRFWorkspaceViewModel workspace, bool showAsDialog = false)
        {
            // A null workspace is ignored silently and the window is not shown.
            if (workspace == null)
                return;
            WorkspaceViewModel = workspace;

            // 1. To create a RFRibbonWindowViewModel for the window
            ViewModel = CreateViewModel(workspace);
            if (ViewModel == null)
                throw new RFException("View model is not provided.");

            // 2. To load the workspace data
            DataContext = ViewModel;
            LoadWorkspace(workspace);

            // 3. To load the window content
            if (showAsDialog)
                ShowDialog();
            else
                Show();

        }

        /// <summary>
        /// Hides the inherited Show so this overload sits beside the workspace overload.
        /// </summary>
        public virtual void Show()
        {
            base.Show();
        }
        /// <summary>
        /// To load the content 
        /// </summary>
        /// <param name="workspace"></param>
        protected virtual void LoadWorkspace(IRFWorkspaceViewModel workspace)
        {
        }

        public IRFWorkspaceViewModel WorkspaceViewModel { get; protected set; }


        /// <summary>
        /// Sets the window title.
        /// </summary>
        /// <param name="title"></param>
        public virtual void SetRibbonTitle(string title)
        {
            // The title is used as given; a null title becomes an empty string.
            Title = string.Format("{0}", title);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Window.Closing" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Cleanup runs after the Closing handlers, and only if none of them cancelled.
            if (!e.Cancel)
            {
                // The DataContext is cleared before the workspace is cleaned so bindings stop
                // reading its objects.
                DataContext = null;
                RFApplicationService.UnRegisterWindow(this);

                if (WorkspaceViewModel != null)
                {
                    WorkspaceViewModel.CleanObjects();
                    WorkspaceViewModel = null;

                }
            }

        }


        /// <summary>
        /// Raises the <see cref="E:System.Windows.Window.Closed" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Forces a full collection after each close so released workspace objects are
            // reclaimed at once.
            GC.Collect();

        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Closes the window.
        /// </summary>
        public void CloseWindow(bool closeWithoutPrompt)
        {
            // Stored before Close so OnClosing overrides can see whether to skip a prompt.
            CloseWithoutPrompt = closeWithoutPrompt;
            Close();
        }

        #endregion

        #region IRFApplicationWindow Members

        bool IRFApplicationWindow.IsActive
        {
            get { return base.IsActive; }
        }

        bool IRFApplicationWindow.IsFocused
        {
            get { return base.IsFocused; }
        }

        void IRFApplicationWindow.Close()
        {
            base.Close();
        }

        #endregion
    }

    /// <summary>
    /// Returns the first non-null of the first two values, or null when fewer than two are given.
    /// </summary>
    public class RibbonItemImageSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null;
            return (values[0] ?? values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
