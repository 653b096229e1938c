/*
 * Carries the dates of a date change in a routed event. Date holds the new value and OldDate the
 * previous one, and both are set only through constructors. The constructors chain, so the
 * four-argument form fills both values and the shorter forms leave OldDate null.
 */
using System;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public class DateChangedRoutedEventArgs : RoutedEventArgs
    {
        public DateChangedRoutedEventArgs()
        {

        }

        public DateChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {

        }

        public DateChangedRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {

        }

        public DateChangedRoutedEventArgs(RoutedEvent routedEvent, object source, DateTime? date)
            : base(routedEvent, source)
        {
            Date = date;
        }

        public DateChangedRoutedEventArgs(RoutedEvent routedEvent, object source, DateTime? oldDate, DateTime? newDate)
            :this(routedEvent, source, newDate)
        {
            OldDate = oldDate;
        }

        /// <summary>
        /// Passes a null event and a null source, so RoutedEvent must be assigned before these args
        /// can be raised.
        /// </summary>
        public DateChangedRoutedEventArgs(DateTime? newDate)
            : this(null, null, newDate)
        {
        }

        public DateTime? Date { get; private set; }

        public DateTime? OldDate { get; private set; }
    }
}
