/*
 * A menu item that acts as a toolbox tool: checking it asks the application's command service to
 * execute this tool, and unchecking it asks the service to cancel it. ToolUsed unchecks the item,
 * which leads into the same cancel path. Both paths act only when a command service exists and
 * ComponentType is set; otherwise only the check state changes.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
    using VALNEVIK.Brivodex.RF.API.Core.Services;
    using VALNEVIK.Brivodex.RF.Core.Presentation.Services;

    /// <summary>
    /// Interaction logic for RFImageOnlyMenyItem.xaml
    /// </summary>
    public partial class RFImageOnlyMenyItem : MenuItem, IRFToolItem
    {
        #region Constructors

        /// <summary>
        /// Contructor.
        /// </summary>
        public RFImageOnlyMenyItem()
        {
            this.InitializeComponent();
        }

        #endregion// End Constructors
 
        #region Override methods

        /// <summary>
        /// Call when checked.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);

            // base.OnChecked raises the Checked event first, and the IsChecked test then skips
            // execution if a handler has already unchecked the item.
            if (this.CmdSrv != null && this.ComponentType != null && this.IsChecked)
            {
                this.CmdSrv.ToolBoxSrv.ExecuteTool(this);
            }
        }
 
        /// <summary>
        /// Call when unchecked.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);

            if (this.CmdSrv != null && this.ComponentType != null)
            {
                // No IsChecked test is needed here, because this override runs only after the item
                // has become unchecked.
                this.CmdSrv.ToolBoxSrv.CancelTool(this);
            }
        }

        #endregion // End Override methods.

        #region IRFToolItem

        /// <summary>
        /// Cmd service.
        /// </summary>
        private IRFCommandService CmdSrv
        {
            get
            {
                if (RFApplicationService.CommandService != null)
                {
                    return RFApplicationService.CommandService;
                }

                return null;
            }
        }

        /// <summary>
        /// Handle toggle button used.
        /// </summary>
        public void ToolUsed()
        {
            // When the item was checked, this raises OnUnchecked, so a used tool is also cancelled
            // through the command service.
            this.IsChecked = false;
        }

        /// <summary>
        /// Type of the component.
        /// </summary>
        public Type ComponentType
        {
            get;
            set;
        }

        /// <summary>
        /// Design component.
        /// </summary>
        public IDesignComponent Component
        {
            get;
            set;
        }

        #endregion// End IRFToolItem
    }
}
