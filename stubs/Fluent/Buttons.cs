// Stand-in for the Fluent ribbon library: the ribbon's button, toggle button, radio button and
// menu item. Each is the WPF control it stands for, with that control's look and behaviour.
namespace Fluent
{
    /// <summary>
    /// Ribbon button.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
    }

    /// <summary>
    /// Ribbon toggle button.
    /// </summary>
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
    }

    /// <summary>
    /// Ribbon radio button.
    /// </summary>
    public class RadioButton : System.Windows.Controls.RadioButton
    {
    }

    /// <summary>
    /// Ribbon menu item.
    /// </summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }
}
