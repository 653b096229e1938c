// Stand-in for the Fluent ribbon library: RibbonWindow is the base window of the ribbon
// windows, a plain WPF Window.
namespace Fluent
{
    using System.Windows;

    /// <summary>
    /// Window that hosts a ribbon.
    /// </summary>
    public class RibbonWindow : Window
    {
    }
}
