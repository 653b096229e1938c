/*
 * Handler signature for a routed event about an additional filter view change.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    public delegate void AdditionalFilterViewChangedRoutedEventHandler(object sender, AdditionalFilterViewChangedRoutedEventArgs e);
}
