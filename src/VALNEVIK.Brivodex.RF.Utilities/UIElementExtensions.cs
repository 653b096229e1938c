using System;
using System.Windows;
using System.Windows.Threading;
using VALNEVIK.Brivodex.Utilities;

namespace VALNEVIK.Brivodex.RF.Utilities
{
    /// <summary>
    /// Extensions of the WPF elements.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// The rendered size of the element, with no NaN or infinite part.
        /// </summary>
        public static Size GetUIUsableSize(this FrameworkElement element)
        {
            return new Size(element.ActualWidth.GetUIUsableValue(), element.ActualHeight.GetUIUsableValue());
        }

        /// <summary>
        /// Lets the element's dispatcher render the pending changes before going on.
        /// </summary>
        public static void Refresh(this UIElement element)
        {
            element.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }
    }
}
