/*
 * Shows a WPF message box for IMessageBoxAlert, owned by an active window of the current
 * application when there is one.
 */
using System.Windows;

namespace VALNEVIK.Brivodex.UI.Utilities
{
    /// <summary>
    /// Shows the message in a WPF message box, owned by the application's active window.
    /// </summary>
    public class MessageBoxAlert : IMessageBoxAlert
    {
        public MessageBoxResult Show(string message, string caption, MessageBoxButton buttons, MessageBoxImage image)
        {
            Window owner = null;
            if (Application.Current != null)
            {
                // The loop never stops early, so the last active window listed becomes the owner.
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.IsActive)
                    {
                        owner = window;
                    }
                }
            }

            // With no application or no active window, the box opens unowned.
            return owner != null
                ? MessageBox.Show(owner, message, caption, buttons, image)
                : MessageBox.Show(message, caption, buttons, image);
        }
    }
}
