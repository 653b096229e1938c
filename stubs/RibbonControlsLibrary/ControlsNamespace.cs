// Stand-in for RibbonControlsLibrary: the library also had the namespace
// Microsoft.Windows.Controls, which callers still import ("using Microsoft.Windows.Controls;").
// The stand-in keeps the namespace with this one internal type so that the using line compiles.
// It holds nothing public: callers get KeyTipService and KeyTipAccessedEventArgs from .NET's
// System.Windows.Controls, and a second public copy here would make those names ambiguous.
namespace Microsoft.Windows.Controls
{
    internal static class NamespacePlaceholder
    {
    }
}
