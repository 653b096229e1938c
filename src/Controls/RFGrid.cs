/*
 * A designer grid panel that hands itself to the application's selection service on any mouse
 * press inside it, and tints its background while it is selected. The background starts as
 * Transparent and returns to Transparent on deselection, so empty areas of the grid still receive
 * mouse input. Before pages are separated, ToCancelSeparatePages raises a bubbling
 * PreSeparatePages event that carries the grid's data item or group name. It returns the ToCancel
 * value that the handlers leave on the event args.
 */
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Reports.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFComponentSerializerProvider(typeof(RFGridSerializer))]
    public class RFGrid : Grid, ISelectableComponent, IRFControl, ISeparatePages
    {
        #region Dependency Properties and Routed Events
        /// <summary>
        /// The change callback swaps the background brush. The coerce callback passes the value
        /// through unchanged.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
                DependencyProperty.Register("IsSelected", typeof(bool), typeof(RFGrid),
                new FrameworkPropertyMetadata(false, OnSelectedPropertyChanged, OnSelectedPropertyCoerce));

        public static readonly DependencyProperty IsSeparatePagesEnabledProperty =
                DependencyProperty.Register("IsSeparatePagesEnabled", typeof(bool), typeof(RFGrid), new PropertyMetadata(false));

        /// <summary>
        /// The event bubbles up from the grid, so handlers on ancestor elements also receive it and
        /// can set ToCancel.
        /// </summary>
        public static readonly RoutedEvent PreSeparatePagesEvent = EventManager.RegisterRoutedEvent(
        "PreSeparatePages", RoutingStrategy.Bubble, typeof(PreSeparatePagesRoutedEventHandler), typeof(RFGrid));
        #endregion

        #region Constructor
        public RFGrid()
        {
            // A Transparent background, unlike a null one, keeps the whole panel hit-testable, so
            // a press on an empty cell still reaches OnPreviewMouseDown.
            Background = Brushes.Transparent;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Preview (tunnelling) input reaches the grid before its children, so a press on any child
        /// also selects the grid. With nested RFGrids, each grid on the route calls the service,
        /// outermost first. If there is no selection service, the press is ignored here.
        /// </summary>
        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            IRFComponentSelectionService selectionService = RFApplicationService.SelectionService;
            if (selectionService != null)
            {
                selectionService.SelectComponenet(this);
            }
        }
        #endregion

        #region ISelectableComponent Members
        public bool CanSelect
        {
            get { return true;}
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        private static void OnSelectedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs arg)
        {
            // On selection the background becomes a new brush in the system highlight color at
            // half opacity. A false or null value restores Transparent, so hit testing keeps
            // working.
            if (arg.NewValue != null && (bool)arg.NewValue)
            {
                ((obj as RFGrid)).Background = new SolidColorBrush(System.Windows.SystemColors.HighlightBrush.Color)
                {
                    Opacity = 0.5
                };
            }
            else
            {
                ((obj as RFGrid)).Background = Brushes.Transparent;
            }
        }

        private static object OnSelectedPropertyCoerce(DependencyObject obj, object o)
        {
            return o;
        }
        #endregion

        #region IRFControl Members
        public string RFControlId
        {
            get;
            set;

        }
        #endregion

        #region ISeparatePages Members

        public bool IsSeparatePagesEnabled
        {
            get 
            { return (bool)GetValue(IsSeparatePagesEnabledProperty); }
            set 
            { SetValue(IsSeparatePagesEnabledProperty, value); }
        }

        public event PreSeparatePagesRoutedEventHandler PreSeparatePages
        {
            add { AddHandler(RFGrid.PreSeparatePagesEvent, value); }

            remove { RemoveHandler(RFGrid.PreSeparatePagesEvent, value); }  
        }

        public bool ToCancelSeparatePages(object sender)
        {
            if (PreSeparatePagesEvent == null)
            {
                return false;
            }

            object dataContext = DataContext;

            // When the grid is bound to a group from a grouped collection view, handlers receive
            // the group's Name instead of the group object. Any other data context, including
            // null, is passed through as is.
            if (dataContext != null && dataContext is System.Windows.Data.CollectionViewGroup)
            {
                dataContext = (dataContext as System.Windows.Data.CollectionViewGroup).Name;
            }
            
            var eventargs = new PreSeparatePagesRoutedEventArgs(RFGrid.PreSeparatePagesEvent, this, dataContext);
            // RaiseEvent runs the handlers synchronously, so ToCancel holds its final value when
            // it is read on the next line.
            RaiseEvent(eventargs);
            return eventargs.ToCancel;
        }

        #endregion
    }
}
