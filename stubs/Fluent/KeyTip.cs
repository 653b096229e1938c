// Stand-in for the Fluent ribbon library: KeyTip carries the attached Keys property, the
// access keys given to a ribbon element or gallery item. The stand-in stores the keys; it
// shows no key tips.
namespace Fluent
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Key tip of a ribbon element.
    /// </summary>
    public class KeyTip : Label
    {
        /// <summary>
        /// Access keys of an element, for example "C".
        /// </summary>
        public static readonly DependencyProperty KeysProperty = DependencyProperty.RegisterAttached(
            "Keys",
            typeof(string),
            typeof(KeyTip),
            new FrameworkPropertyMetadata(null));
    }
}
