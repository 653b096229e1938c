/*
 * Handler signature for a routed event carrying DateChangedRoutedEventArgs.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public delegate void DateChangedRoutedEventHandler(object sender, DateChangedRoutedEventArgs e);
}
