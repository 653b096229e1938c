using VALNEVIK.Brivodex.RF.API.Core.Views;

namespace VALNEVIK.Brivodex.RF.API.FormTemplates.Views
{
    /// <summary>
    /// A control of a form template: its view mode, the pages it is printed on and its snapping.
    /// </summary>
    public interface IFormControl : ISnapableControl
    {
        ViewMode Mode { get; set; }

        FormControlPrintOption FormControlPrintOption { get; set; }
    }
}
