/*
 * Tells a user-initiated close apart from one made through the window's own Close method. Close
 * sets ExplicitClosing first; OnClosing raises the bubbling ClosingByX routed event only when that
 * flag is unset, then clears it and runs the base Closing logic. Handlers receive the original
 * CancelEventArgs inside ClosingByXRoutedEventArgs, so setting Cancel there keeps the window open.
 */
using System.ComponentModel;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Base
{
    public class CustomWindow : Window
    {
        public static readonly RoutedEvent ClosingByXRoutedEvent = EventManager.RegisterRoutedEvent(
            "ClosingByX", RoutingStrategy.Bubble, typeof(ClosingByXRoutedEventHandler), typeof(CustomWindow));

        protected bool ExplicitClosing = false;

        protected override void OnClosing(CancelEventArgs e)
        {
            // A close not started by this class's Close, such as the title-bar X, reaches here
            // with the flag still false.
            if (!ExplicitClosing) OnClosingByX(e);

            // Cleared every time, so if a close is cancelled, a later X click still raises
            // ClosingByX.
            ExplicitClosing = false;

            base.OnClosing(e);
        }

        public event ClosingByXRoutedEventHandler ClosingByX
        {
            add => AddHandler(ClosingByXRoutedEvent, value);
            remove => RemoveHandler(ClosingByXRoutedEvent, value);
        }

        protected ClosingByXRoutedEventArgs RaiseClosingByXRoutedEvent(object sender, CancelEventArgs e)
        {
            var args = new ClosingByXRoutedEventArgs(ClosingByXRoutedEvent, sender, e);
            RaiseEvent(args);
            return args;
        }

        protected ClosingByXRoutedEventArgs RaiseClosingByXRoutedEvent(CancelEventArgs e)
        {
            return RaiseClosingByXRoutedEvent(this, e);
        }

        protected virtual void OnClosingByX(CancelEventArgs e)
        {
            RaiseClosingByXRoutedEvent(this, e);
        }

        /// <summary>
        /// This hides Window.Close rather than overriding it, so a call made through a Window-typed
        /// reference skips the flag and raises ClosingByX.
        /// </summary>
        public void Close()
        {
            ExplicitClosing = true;

            base.Close();
            if (Owner != null) Owner.Focus();
        }

        public delegate void ClosingByXRoutedEventHandler(object sender, ClosingByXRoutedEventArgs e);

        public class ClosingByXRoutedEventArgs : RoutedEventArgs
        {
            public ClosingByXRoutedEventArgs()
            {
            }

            public ClosingByXRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
            {
            }

            public ClosingByXRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
            {
            }

            public ClosingByXRoutedEventArgs(RoutedEvent routedEvent, object source, CancelEventArgs cancelEventArg)
                : base(routedEvent, source)
            {
                CancelEventArg = cancelEventArg;
            }

            public CancelEventArgs CancelEventArg { get; private set; }
        }
    }
}
