/*
 * Handler signatures for the RF command executed and can-execute events, each taking its own event
 * args type.
 */
using VALNEVIK.Brivodex.RF.API.Core.Commands;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Services
{
    public delegate void RFCommandExecutedEventHandler(object sender, RFCommandExecutedEventArgs e);
    public delegate void CanExecuteRFCommandEventHandler(object sender,  CanExecuteRFCommandEventArgs e);
}
