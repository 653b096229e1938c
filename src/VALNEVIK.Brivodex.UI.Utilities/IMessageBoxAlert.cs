using System.Windows;

namespace VALNEVIK.Brivodex.UI.Utilities
{
    /// <summary>
    /// Shows a message to the user and returns the answer.
    /// </summary>
    public interface IMessageBoxAlert
    {
        MessageBoxResult Show(string message, string caption, MessageBoxButton buttons, MessageBoxImage image);
    }
}
