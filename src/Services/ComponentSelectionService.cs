/*
 * Keeps the list of components selected in a design-mode view and notifies listeners through
 * SelectionChanged whenever it changes. The constructor hooks the view's Loaded event. That
 * handler picks up the workspace view model and attaches Escape and double-click handlers to the
 * hosting window. The selection calls add, remove or replace entries in one private list and set
 * each component's IsSelected flag alongside, so the flag and list membership move together.
 * AddToSelection accepts only components inside the view while it is in design mode. The current
 * item, the count and the bounding rectangle are all read from that same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;
using VALNEVIK.Brivodex.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Services
{
    /// <summary>
    /// A container to hold the list of controls currently available in the designer window.
    /// This class tracks the selection and multiselction events for the designer window controls.
    /// </summary>
    public class ComponentSelectionService : RFDesignService , IRFComponentSelectionService
    {
        /// <summary>
        /// Insertion order matters here: the last entry still flagged IsSelected is treated as the
        /// current item.
        /// </summary>
        private readonly List<ISelectableComponent> innerList = new List<ISelectableComponent>();

        /// <summary>
        /// Each read builds a new instance, with no view: it selects nothing.
        /// </summary>
        public static ComponentSelectionService Empty
        {
            get { return new ComponentSelectionService(null); }
        }

        #region Constructors

        /// <summary>
        /// Only a non-null view gets the Loaded hook, so an instance built without one never
        /// attaches window handlers and fails every design-mode check.
        /// </summary>
        public ComponentSelectionService( RFViewBase view )
            : base( view )
        {
            RFView = view;
            if ( RFView != null ) RFView.Loaded += RFViewLoaded;
        }

        /// <summary>
        /// Unsubscribing before subscribing keeps each window handler attached once even if Loaded
        /// fires again. The workspace view model is taken only the first time one is available.
        /// </summary>
        void RFViewLoaded( object sender, RoutedEventArgs e )
        {
            if ( WorkSpaceViewModel==null && RFView.WorkspaceViewModel != null )
            {
                WorkSpaceViewModel = RFView.WorkspaceViewModel;
            }

            // A view that is not yet in a window gets no key or mouse handlers.
            Window winParent = Window.GetWindow(RFView );
            if ( winParent == null )
                return;
            winParent.PreviewKeyDown -= WinPreviewKeyDown;
            winParent.PreviewKeyDown += WinPreviewKeyDown;
            winParent.MouseDoubleClick -= WinMouseDoubleClick;
            winParent.MouseDoubleClick += WinMouseDoubleClick;
        }

        private static void WinMouseDoubleClick( object sender , MouseButtonEventArgs e )
        {                             
            // DirectlyOver is the element under the mouse; the position is taken relative to it so
            // it can later be translated into the text box's coordinates.
            var visual = e.MouseDevice.DirectlyOver;
            if ( visual == null )
            {
                return;
            }
            var posInChildCoordinates = e.GetPosition( visual );
            if ( visual is Thumb )
            {
                DependencyObject vParent = VisualTreeHelper.GetParent( visual as Thumb );
                if ( vParent is Adorner )
                {
                    var adorner = vParent as Adorner;
                    if ( adorner.AdornedElement != null && adorner.AdornedElement is RFTextBox )
                    {
                        var rfTextbox = adorner.AdornedElement as RFTextBox;
                        // A double click on a resize thumb over a visible text box selects all of
                        // its text when the click point, taken into the box's coordinates, also
                        // falls inside the box.
                        if ( rfTextbox.IsVisible && VisualTreeHelper.HitTest( rfTextbox , ( visual as Thumb ).TranslatePoint( posInChildCoordinates , rfTextbox ) ) != null )
                        {
                            rfTextbox.SelectAll();
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Escape clears the whole selection, except while the current item reports IsEditing, in
        /// which case nothing happens.
        /// </summary>
        private void WinPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ( e.Key == Key.Escape )
            {
                var editibaleSelectableControl = CurrentlySelectedItem as IEditibaleControl;
                if ( editibaleSelectableControl != null && editibaleSelectableControl.IsEditing )
                {
                    return;
                }
                ClearSelection();                                
            }
           
        }

        #endregion       

        #region Public properties

        internal RFViewBase RFView { get; private set; }

        #endregion

        #region Public Events

        public event EventHandler SelectionChanged;

        private void RaiseSelectionChanged()
        {
            // The view's own commands are blocked while handlers run, so selection handlers cannot
            // trigger ribbon commands. Unblock is skipped if a handler throws.
            var commandService = RFView != null ? RFView.GetService( typeof( IRFCommandService ) ) as IRFCommandService : null;
            if ( commandService != null ) commandService.Block();
            if ( SelectionChanged != null )
            {
                SelectionChanged( this , EventArgs.Empty );
            }
            if ( commandService != null ) commandService.Unblock();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the selection with one item. ClearSelection raises SelectionChanged once and
        /// AddToSelection a second time; if the item is not inside the view, the selection is left
        /// empty.
        /// </summary>
        public void SelectComponenet( ISelectableComponent item )
        {
            if ( RFView != null && RFView.Mode == ViewMode.Design )
            {
                ClearSelection();
                AddToSelection( item );
            }
        }

        /// <summary>
        /// Only components that are visuals under the view count; AddToSelection ignores anything
        /// else.
        /// </summary>
        private bool IsChildOfView( ISelectableComponent component )
        {
            return component is Visual && ((Visual)component).IsDescendantOf(RFView);
        }

        /// <summary>
        /// When the new component's parent differs from that of the current selection, the old
        /// selection is dropped first, so additions through this method keep all selected items
        /// under one parent.
        /// </summary>
        public void AddToSelection( ISelectableComponent component )
        {
            if ( RFView != null && RFView.Mode == ViewMode.Design && IsChildOfView(component) )
            {
                if ( !IsInSameContext( component ) )
                {
                    ClearSelection();
                }
                component.IsSelected = true;
                // A component already in the list is not added again.
                if ( !innerList.Contains( component ) ) innerList.Add( component );
                RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Returns true for an empty selection, or when every selected item is a FrameworkElement
        /// sharing the argument's logical Parent. Example: with a label under panel A selected, a
        /// text box under panel B gives false and a second child of panel A gives true. A
        /// non-FrameworkElement on either side gives false.
        /// </summary>
        private bool IsInSameContext( ISelectableComponent componenet )
        {
            if ( ! (componenet is FrameworkElement ) )
                return false;
            var argument = componenet as FrameworkElement;
            foreach ( var component in SelectedComponents() )
            {
                if ( component is FrameworkElement )
                {
                    if(argument.Parent == (component as FrameworkElement).Parent)
                        continue;

                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works in any mode and raises the event even when the item was not in the list.
        /// </summary>
        public void RemoveFromSelection( ISelectableComponent item )
        {
            item.IsSelected = false;
            innerList.Remove( item );
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Flags are reset before the list is emptied; the event is raised even if nothing was
        /// selected.
        /// </summary>
        public void ClearSelection()
        {
            innerList.ForEach( i => i.IsSelected = false );
            innerList.Clear();
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Hands out the live list itself, so a caller that keeps the result sees later changes.
        /// </summary>
        public IEnumerable<ISelectableComponent> SelectedComponents()
        {
            return innerList;
        }

        /// <summary>
        /// Adds only direct children of the active view part that are not already selected, so
        /// entries already in the list are not added twice.
        /// </summary>
        public void SelectAll()
        {
            if ( RFView != null && RFView.Mode == ViewMode.Design )
            {
                // The query is deferred: it runs once for AddRange and again for ForEach. AddRange
                // does not touch IsSelected, so both passes see the same components.
                var allChildren = from c in RFView.ActiveViewPart.Children.OfType<ISelectableComponent>()
                                  where !c.IsSelected
                                  select c;

                innerList.AddRange( allChildren );

                allChildren.ForEach( i => i.IsSelected = true );
                RaiseSelectionChanged();
            }
        }

        #endregion

        #region Public Properties

        public int SelectionCount
        {
            get { return innerList.Count; }
        }

        public ISelectableComponent CurrentlySelectedItem
        {
            // Because additions go to the end, this is the most recently added component still
            // flagged; null when nothing is selected.
            get { return innerList.LastOrDefault( i => i.IsSelected ); }
        }

        internal Rect SelectionRect
        {
            get
            {
                // Cast throws if any selected component is not a FrameworkElement.
                return GetBoundingRectangle( innerList.Cast<FrameworkElement>() );
            }
        }

        /// <summary>
        /// Combines each item's Margin offset with its Width and Height, so the result assumes
        /// items are placed by margin. Example: items at (10,20) sized 30x40 and at (50,5) sized
        /// 10x10 give left 10, top 5, right 60, bottom 60.
        /// </summary>
        private static Rect GetBoundingRectangle( IEnumerable<FrameworkElement> items )
        {
            var left = double.MaxValue;
            var top = double.MaxValue;
            var right = double.MinValue;
            double bottom = double.MinValue;

            foreach ( var item in items )
            {
                left = Math.Min( item.Margin.Left , left );
                top = Math.Min( item.Margin.Top , top );
                right = Math.Max( item.Margin.Left + item.Width , right );
                bottom = Math.Max( item.Margin.Top + item.Height , bottom );
            }
            return new Rect( new Point( left , top ) , new Point( right , bottom ) );
        }

        /// <summary>
        /// Unlike the private raiser, this does not block the command service while handlers run.
        /// </summary>
        public void RaiseSelectionChangedEvent()
        {
            if ( SelectionChanged != null )
            {
                SelectionChanged( this , EventArgs.Empty );
            }
        }
        #endregion
    }
}
