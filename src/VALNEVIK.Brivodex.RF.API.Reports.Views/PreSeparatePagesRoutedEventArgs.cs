using System.Windows;

namespace VALNEVIK.Brivodex.RF.API.Reports.Views
{
    public delegate void PreSeparatePagesRoutedEventHandler(object sender, PreSeparatePagesRoutedEventArgs e);

    /// <summary>
    /// Raised before content is split into pages; a listener sets ToCancel to keep it together.
    /// </summary>
    public class PreSeparatePagesRoutedEventArgs : RoutedEventArgs
    {
        public PreSeparatePagesRoutedEventArgs(RoutedEvent routedEvent, object source, object dataContext)
            : base(routedEvent, source)
        {
            DataContext = dataContext;
        }

        /// <summary>
        /// The data the content shows (for a group, the group's key).
        /// </summary>
        public object DataContext { get; private set; }

        public bool ToCancel { get; set; }
    }
}
