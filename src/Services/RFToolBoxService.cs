using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;
using Window = System.Windows.Window;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Services
{
    /// <summary>
    /// Report Framework ToolBox Service implementation.
    /// </summary>
    public class RFToolBoxService : DependencyObject, IRFToolBoxService
    {
        /// <summary>
        /// Key is the armed tool item and Value is the component it will insert. The default pair,
        /// with both null, means no tool is armed.
        /// </summary>
        private KeyValuePair<IRFToolItem, IDesignComponent> CurrentlyActiveTool;

        /// <summary>
        /// Service constructor.
        /// </summary>
        /// <param name="cmdService"></param>
        public RFToolBoxService(IRFCommandService cmdService)
        {
            CmdSrv = cmdService;
        }

        private IRFCommandService CmdSrv { get; set; }

        #region IRFToolBoxService Members

        /// <summary>
        /// Returns the currently active tool item.
        /// Returns null if no tool item is active
        /// </summary>
        public IRFToolItem ActiveTool
        {
            get { return CurrentlyActiveTool.Key; }
        }

        /// <summary>
        /// Returns the IDesignComponent item which is to be inserted into design canvas
        /// Returns null if no tool item is set
        /// </summary>
        public IDesignComponent ItemToBeInserted
        {
            get
            {
                if (CurrentlyActiveTool.Key == null)
                    return null;

                return CurrentlyActiveTool.Value;
            }
        }

        /// <summary>
        /// Creates an instance of toolItem and prepares the ToolBoxService to respond when the insertion point is available
        /// </summary>
        /// <param name="toolItem"></param>
        public void ExecuteTool(IRFToolItem toolItem)
        {
            // Any tool that is already armed is finished first, so its ToolUsed is called and the
            // cursor is reset before the new tool replaces it.
            InsertOperationCompleted();

            IDesignComponent designCompInstance = null;

            //instance the tool item
            if (toolItem.Component != null)
            {
                designCompInstance = toolItem.Component;
            }
            else if (toolItem.ComponentType != null)
            {
                // A type that does not implement IDesignComponent yields null here, and the tool
                // is then never armed.
                designCompInstance = Activator.CreateInstance(toolItem.ComponentType) as IDesignComponent;
            }

            if (designCompInstance != null)
            {
                Window appWindow = GetAppWindow();

                // The tool is armed only when the view sits inside a window, because Escape
                // handling needs that window's key events.
                if (appWindow != null)
                {
                    CurrentlyActiveTool = new KeyValuePair<IRFToolItem, IDesignComponent>(toolItem, designCompInstance);
                    SetViewCursor(true);

                    // Removing the handler before adding it keeps one subscription, even when
                    // tools are executed repeatedly on the same window.
                    appWindow.PreviewKeyDown -= OnAppWindow_PreviewKeyDown;
                    appWindow.PreviewKeyDown += OnAppWindow_PreviewKeyDown;
                }
            }
        }

        /// <summary>
        /// Cancels a executing tool
        /// </summary>
        /// <param name="toolItem"></param>
        public void CancelTool(IRFToolItem toolItem)
        {
            // The toolItem argument is ignored. Whatever tool is active is cleared, but unlike
            // InsertOperationCompleted, ToolUsed is not called.
            SetViewCursor(false);

            if (CurrentlyActiveTool.Key != null)
            {
                CurrentlyActiveTool = new KeyValuePair<IRFToolItem, IDesignComponent>();
            }
        }

        /// <summary>
        /// Escape ends the insertion in the same way as a completed insert, including the ToolUsed
        /// notification.
        /// </summary>
        private void OnAppWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                InsertOperationCompleted();
            }
        }

        /// <summary>
        /// Should be called once the ToolbarService completes the component insert operation for the currently
        /// active tool item
        /// </summary>
        public void InsertOperationCompleted()
        {
            SetViewCursor(false);

            if (CurrentlyActiveTool.Key != null)
            {
                // ToolUsed runs before the pair is cleared, while the key is still reachable.
                CurrentlyActiveTool.Key.ToolUsed();
                CurrentlyActiveTool = new KeyValuePair<IRFToolItem, IDesignComponent>();
            }
        }
        #endregion

        /// <summary>
        /// This does nothing when there is no command service or when its view is not an
        /// RFViewBase.
        /// </summary>
        private void SetViewCursor(bool inserting)
        {
            // Check if this is alright to do stuff with the cursor.
            if (!(CmdSrv != null && CmdSrv.View is RFViewBase))
                return;

            (CmdSrv.View as RFViewBase).SetInsertItemCursor(inserting);
        }

        private Window GetAppWindow()
        {
            if (CmdSrv == null)
                return null;

            // Window.GetWindow needs a non-null dependency object, so a view that is not a
            // DependencyObject reaches it as null.
            return Window.GetWindow(CmdSrv.View as DependencyObject);
        }
    }
}
