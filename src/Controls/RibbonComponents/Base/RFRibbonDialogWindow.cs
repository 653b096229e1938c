/*
 * Sets up a fixed-size tool window centred on screen that closes when Escape is pressed, and can
 * hold a command service passed at construction. Both constructors run the same setup, because the
 * service constructor chains to the parameterless one before it stores the service.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Base;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Base
{
    public class RFRibbonDialogWindow : CustomWindow, IRFRibbonDialogWindow, IRFControl
    {
        public RFRibbonDialogWindow()
        {
            InitialiseDialog();
        }

        public RFRibbonDialogWindow(IRFCommandService commandService)
            : this()
        {
            CommandSrv = commandService;
        }

        #region IRFRibbonDialogWindow Members

        private void InitialiseDialog()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.WindowStyle = WindowStyle.ToolWindow;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = true;

            // PreviewKeyDown tunnels down from the window, so Escape reaches this handler before
            // any child control in the dialog can handle it.
            this.PreviewKeyDown += RFRibbonDialogWindow_PreviewKeyDown;
        }

        void RFRibbonDialogWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }

        /// <summary>
        /// This method hides the base method rather than overriding it, so a call through a
        /// base-typed reference goes straight to the base method; both paths show the window the
        /// same way.
        /// </summary>
        public new void Show()
        {
            base.Show();
        }

        public new Boolean? ShowDialog()
        {
            return base.ShowDialog();
        }

        #endregion

        #region BrivodexFramework® Presentation IRFControl Members

        public VALNEVIK.Brivodex.RF.API.Core.Services.IRFCommandService CommandSrv { get; set; }

        public String RFControlId { get; set; }

        #endregion
    }
}
