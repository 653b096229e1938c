/*
 * Lets a designer item be moved by mouse drag or arrow keys and edited in place, using a thumb
 * over the item that turns drags and key presses into margin changes. Mouse drags and arrow keys
 * both end in MoveThumbDragDelta. It computes a new margin for every selected component on the
 * item's parent RFDesignerCanvas, bounded by the canvas size, and MoveControls then applies those
 * margins only on an axis where all of them may move. Handlers on the window and on the canvas
 * selection service are attached when the thumb loads and removed when it unloads. Double-click
 * and F2 start editing the item, while Escape and most selection changes cancel it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Utilities;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
{
    /// <summary>
    /// The thumb's DataContext is the designer item, and the methods that move the item read it
    /// back from DataContext into DesignerItem.
    /// </summary>
    public class MoveThumb : Thumb
    {
        #region Constructor

        /// <summary>
        /// designItem may be any UIElement; if it is not a FrameworkElement, DesignerItem is null
        /// and the mouse, move and edit paths return without acting.
        /// </summary>
        public MoveThumb(UIElement designItem)
        {
            InitilaseMoveThumb(designItem);
        }

        #endregion        

        /// <summary>
        /// Set once the canvas height has been stretched to the form's content area, so that
        /// stretch happens at most once per thumb.
        /// </summary>
        private bool _canvasFittedToForm;
        /// <summary>
        /// Cache for IsForm; null until its first read.
        /// </summary>
        private bool? _isForm;
        /// <summary>
        /// The window and selection service that Loaded attached to, kept so Unloaded detaches from
        /// the same instances.
        /// </summary>
        private Window _window;
        private ComponentSelectionService _selectionService;

        private FrameworkElement DesignerItem { get; set; }
        /// <summary>
        /// Derived thumbs return true to keep their own look, and the base then leaves Cursor,
        /// Opacity and Background untouched. It is read on the constructor path, so an override
        /// runs before the derived constructor body.
        /// </summary>
        protected virtual bool HasOwnStyle { get { return false; } }

        private void InitilaseMoveThumb(UIElement designItem)
        {
            if (HasOwnStyle == false)
            {
                Cursor = Cursors.SizeAll;
                // Opacity 0 hides the thumb, but it still takes mouse input, because WPF hit-tests
                // by Background, not by opacity; the Transparent brush below keeps it
                // hit-testable.
                Opacity = 0;

                // The canvas itself gets a faint gray overlay, so its move area can be seen.
                if (designItem is RFDesignerCanvas)
                {
                    Background = new SolidColorBrush(Colors.LightGray);
                    Opacity = 0.3;
                }
                else
                {
                    Background = new SolidColorBrush(Colors.Transparent);
                }
            }

            DesignerItem = designItem as FrameworkElement;
            
            // DataContext carries the item to Loaded's binding, IsValidControlSource, MoveControl
            // and MoveThumbDragStarted.
            DataContext = DesignerItem;
            
            DragStarted += MoveThumbDragStarted;
            DragDelta += MoveThumbDragDelta;

            Loaded += OnMoveThumbLoaded;
            Unloaded += OnMoveThumbUnloaded;

        }

        private void OnMoveThumbLoaded(object sender, RoutedEventArgs e)
        {
            // Only editable items get this binding: the thumb's Visibility follows the item's
            // IsEditing through EditingToVisibilityConverter, one way.
            if (DataContext is IEditibaleControl)
            {
                SetBinding(VisibilityProperty, new Binding("IsEditing")
                {
                    Converter = new EditingToVisibilityConverter(),
                    Mode = BindingMode.OneWay
                });
            }

            // The window and selection handlers are attached here and detached on Unloaded, so a
            // thumb whose control is cut, deleted or closed is not kept alive by them.

            // remove then re-add event handler ensures it is only added once
            var window = Window.GetWindow(this);
            if (window != null)
            {
                window.RemoveHandler(PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown));
                // Passing true makes the handler run even for key events that controls in the
                // window have already marked handled.
                window.AddHandler(PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown), true);
                _window = window;
            }

            // The selection that matters is the one of the canvas the designer item sits on.
            var designerCanvas = DesignerItem != null ? VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas : null;
            // Without a parent canvas or selection service, the thumb is not told of selection
            // changes, but the window key handler above stays attached.
            var selectionService = designerCanvas != null ? designerCanvas.SelectionService : null;
            if (selectionService == null) return;

            selectionService.SelectionChanged -= OnSelectionServiceSelectionChanged;
            selectionService.SelectionChanged += OnSelectionServiceSelectionChanged;
            _selectionService = selectionService;
        }

        /// <summary>
        /// Detaches from the window and the selection service that Loaded attached to; Loaded
        /// attaches again when the thumb comes back.
        /// </summary>
        private void OnMoveThumbUnloaded(object sender, RoutedEventArgs e)
        {
            if (_window != null)
            {
                _window.RemoveHandler(PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown));
                _window = null;
            }
            if (_selectionService != null)
            {
                _selectionService.SelectionChanged -= OnSelectionServiceSelectionChanged;
                _selectionService = null;
            }
        }

        /// <summary>
        /// Cancels editing of this thumb's item when the selection changes, unless the newly
        /// current selected item is itself editing; a sender that is not an
        /// IRFComponentSelectionService always cancels.
        /// </summary>
        private void OnSelectionServiceSelectionChanged(object sender, EventArgs e)
        {
            var selectionService = sender as IRFComponentSelectionService;
            if (selectionService != null)
            {
                var selecteControl = selectionService.CurrentlySelectedItem as IEditibaleControl;
                if (selecteControl != null && selecteControl.IsEditing) return;
            }
            CancelEdit(); 
        }
        
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            EditControl();
        }

        /// <summary>
        /// Re-raises the press on the designer item as a left-button PreviewMouseDown with the item
        /// as source, so the item's own preview handlers see it whichever button was pressed; a
        /// right press then also opens the item's context menu.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (DesignerItem == null) return;
            var newEvent = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left)
            {
                RoutedEvent = PreviewMouseDownEvent,
                Source = DesignerItem
            };
            DesignerItem.RaiseEvent(newEvent);

            if (e.RightButton == MouseButtonState.Pressed && DesignerItem.ContextMenu != null)
            {
                // Placed on the item, the menu shows the item's own entries.
                DesignerItem.ContextMenu.PlacementTarget = DesignerItem;
                DesignerItem.ContextMenu.IsOpen = true;
            }

        }

        /// <summary>
        /// Editing starts only if the item is editable, CanEdit is true and the item is currently
        /// selected; otherwise nothing happens.
        /// </summary>
        private void EditControl()
        {
            if (DesignerItem != null)
            {
                var editComponent = DesignerItem as IEditibaleControl;
                if (editComponent != null && editComponent.CanEdit)
                {
                    var selectableContorl = editComponent as ISelectableComponent;
                    if (selectableContorl != null && selectableContorl.IsSelected)
                    {
                        editComponent.IsEditing = true;
                    }
                }
            }
        }

        /// <summary>
        /// Calls OnCancel on editable items and does nothing for others; it does not check
        /// IsEditing first.
        /// </summary>
        private void CancelEdit()
        {
            var editComponent = DesignerItem as IEditibaleControl;
            if (editComponent == null) return;
                editComponent.OnCancel();
        }
        
        /// <summary>
        /// Returns false for a null source, for an item with no RFDesignerCanvas parent, or for an
        /// item that is not that canvas's CurrentlySelectedItem; otherwise the item must lie under
        /// the element the key event came from.
        /// </summary>
        private bool IsValidControlSource(DependencyObject source)
        {
            if (source == null)
            {
                return false;
            }
            else
            {
                var dataContext = DataContext as FrameworkElement;
                // Only the thumb of the current item takes the key, so a key moves the selection
                // once, not once per selected item.
                var designerCanvas = dataContext != null ? VisualTreeHelper.GetParent(dataContext) as RFDesignerCanvas : null;
                return designerCanvas != null && designerCanvas.SelectionService.CurrentlySelectedItem == dataContext && dataContext.IsDescendantOf(source);
            }
        }

        /// <summary>
        /// With no modifier, arrow keys move the whole selection by the step, and with only Ctrl by
        /// twice the step; other modifier combinations do not move it. Example: a control snapping
        /// to a 10 px grid moves 10 px, or 20 px with Ctrl; without snapping it moves 5 or 10 px.
        /// </summary>
        protected void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsValidControlSource(e.Source as FrameworkElement)) return;

            double changeInPx = 5;

            var controlView = DesignerItem as IFormControl;
            if (controlView != null)
            {
                changeInPx = controlView.SnapToFormGrid ? controlView.SnappingGridSizeInPx : 5;
            }

            if (e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Down)
            {
                var modifierKeys = Keyboard.Modifiers;

                switch (modifierKeys)
                {
                    case ModifierKeys.None:
                        MoveControl(e.Key, changeInPx);
                        break;

                    case ModifierKeys.Control:
                        var largeChangeInPx = changeInPx * 2;
                        MoveControl(e.Key, largeChangeInPx);
                        break;
                }
            }


            // Escape and F2 are handled only for editable items whose CanEdit is true; the arrow
            // keys above are processed before this check.
            var editComponent = DesignerItem as IEditibaleControl;
            if (editComponent == null || editComponent.CanEdit == false) return;


            if (e.Key == Key.Escape)
            {
                CancelEdit();
                // Marked handled so that handlers skipping handled events do not act on the Escape
                // after the edit is cancelled.
                e.Handled = true;
            }

            if (e.Key == Key.F2)
            {
                EditControl();
            }

        }

        /// <summary>
        /// Turns an arrow key into a synthetic drag delta of changeInPx on one axis, with y growing
        /// downward, so keys and mouse drags share the bounds checks in MoveThumbDragDelta.
        /// </summary>
        private void MoveControl(Key key, double changeInPx)
        {
            DesignerItem = DataContext as FrameworkElement;
            if (DesignerItem == null) return;
            

            switch (key)
            {
                case Key.Right:
                    var rightDragDeltaEvent = new DragDeltaEventArgs(changeInPx, 0);
                    MoveThumbDragDelta(this, rightDragDeltaEvent);
                    break;

                case Key.Left:
                    var leftDragDeltaEvent = new DragDeltaEventArgs(-changeInPx, 0);
                    MoveThumbDragDelta(this, leftDragDeltaEvent);
                    break;

                case Key.Up:
                    var upDragDeltaEvent = new DragDeltaEventArgs(0, -changeInPx);
                    MoveThumbDragDelta(this, upDragDeltaEvent);
                    break;

                case Key.Down:
                    var downDragDeltaEvent = new DragDeltaEventArgs(0, changeInPx);
                    MoveThumbDragDelta(this, downDragDeltaEvent);
                    break;

            }

        }

       /// <summary>
       /// Refreshes DesignerItem from DataContext at the start of a drag, so the deltas that follow
       /// use the current item.
       /// </summary>
       private void MoveThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            DesignerItem = DataContext as FrameworkElement;
            if (DesignerItem == null)
                return;
        }

       /// <summary>
       /// For each selected component, builds a candidate margin moved by the drag delta, plus a
       /// flag per axis telling whether that move stays inside the canvas, and hands them to
       /// MoveControls. Components being edited and line controls are skipped and do not move. Only
       /// RFException is caught and logged, and other exceptions propagate.
       /// </summary>
       [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MoveThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
           
            try
            {
                if (DesignerItem == null) return;

                var designerCanvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas;

                if (designerCanvas != null)
                {
                    IEnumerable<ISelectableComponent> selectedComponents = designerCanvas.SelectionService.SelectedComponents();

                    List<Tuple<FrameworkElement, Thickness, bool, bool>> controlsToMove = new List<Tuple<FrameworkElement, Thickness, bool, bool>>();



                    foreach (ISelectableComponent c in selectedComponents)
                    {
                        var control = c as FrameworkElement;
                        if (control != null)
                        {
                            var editControl = c as IEditibaleControl;

                            if (editControl != null && editControl.IsEditing == true) continue;

                            if (c is IRFLineControl) continue;

                            Thickness newMargin = control.Margin;

                            bool updateLeftMargin = false;
                            bool updateTopMargin = false;

                            // Each control starts from the drag's own delta, so a control after a
                            // rotated one does not take the rotated delta.
                            Point changePoint = new Point(e.HorizontalChange, e.VerticalChange);

                            // honour the visual rotation transformations
                            var rotation = control.RenderTransform as RotateTransform;
                            // For a rotated control the delta is mapped through its rotation, so
                            // the move follows what the user sees; for example, at 180 degrees
                            // about the origin a drag of (5, 0) becomes (-5, about 0), and the y
                            // part is then zeroed.
                            if (rotation != null)
                            {
                                // What user is seeing is result of group transformation matrix
                                changePoint = rotation.Transform(new Point(e.HorizontalChange, e.VerticalChange));
                                // make sure transform is only on first item not on second due to rounding issue
                                if (Math.Abs(e.HorizontalChange - 0) < .0001)
                                {
                                    changePoint.X = 0;
                                }
                                if (Math.Abs(e.VerticalChange - 0) < .0001)
                                {
                                    changePoint.Y = 0;
                                }
                            }

                            // Alignments other than Left and Right leave updateLeftMargin false,
                            // which in MoveControls stops the horizontal move of the whole
                            // selection.
                            if (Math.Abs(changePoint.X - 0) > .0001)
                            {
                                switch (control.HorizontalAlignment)
                                {
                                    case HorizontalAlignment.Left:
                                        var newLeft = newMargin.Left + changePoint.X;

                                        // Moving left must keep Left above zero, so the margin can
                                        // approach 0 but never reach it; moving right must keep
                                        // the right edge inside the canvas. Example: canvas width
                                        // 400, item width 100, Left 290, Right 0: a step of 5
                                        // gives 395 <= 400 and moves, while a step of 15 gives 405
                                        // and does not.
                                        if (changePoint.X < 0)
                                        {
                                            updateLeftMargin = newLeft > 0;
                                            if (updateLeftMargin) newMargin.Left = newLeft;
                                        }
                                        else
                                        {
                                            updateLeftMargin = (newLeft + control.ActualWidth + newMargin.Right) <= (designerCanvas.ActualWidth);
                                            if (updateLeftMargin) newMargin.Left = newLeft;
                                        }

                                        break;

                                    case HorizontalAlignment.Right:
                                        // A Right-aligned control moves right by shrinking its
                                        // Right margin, so the sign of X is flipped; the same two
                                        // tests apply, and updateLeftMargin still serves as the
                                        // horizontal flag.
                                        var newRight = newMargin.Right - changePoint.X;
                                        if (changePoint.X < 0)
                                        {
                                            updateLeftMargin = newRight > 0;
                                            if (updateLeftMargin) newMargin.Right = newRight;
                                        }
                                        else
                                        {
                                            updateLeftMargin = (newRight + control.ActualWidth + newMargin.Left) <= (designerCanvas.ActualWidth);
                                            if (updateLeftMargin) newMargin.Right = newRight;
                                        }

                                        break;

                                }
                            }

                            if (Math.Abs(changePoint.Y - 0) > .0001)
                            {

                                // On the first vertical move inside a form view, a canvas shorter
                                // than its HeaderedContentControl's content area is stretched to
                                // that height, so the bottom bound below uses the full form area.
                                // Example: form height 600, paddings 10 and 10 and canvas margins
                                // 0 give 580, so a canvas 400 high becomes 580.
                                if (IsForm && _canvasFittedToForm == false)
                                {
                                    if (designerCanvas.Parent is HeaderedContentControl)
                                    {
                                        var form = designerCanvas.Parent as HeaderedContentControl;
                                        // This case can happen in non-responsive forms
                                        var contentHeight = form.ActualHeight - form.Padding.Top - form.Padding.Bottom - designerCanvas.Margin.Top - designerCanvas.Margin.Bottom;
                                        if (designerCanvas.ActualHeight < contentHeight)
                                        {
                                            designerCanvas.Height = contentHeight;
                                        }

                                        _canvasFittedToForm = true;
                                    }
                                    
                                   
                                }
                                
                                // As horizontally, alignments other than Top and Bottom leave
                                // updateTopMargin false and block the vertical move for the whole
                                // selection.
                                switch (control.VerticalAlignment)
                                {

                                    case VerticalAlignment.Top:
                                        // Top must stay above zero when moving up, and the bottom
                                        // edge must stay within the canvas height when moving
                                        // down.
                                        var newTop = newMargin.Top + changePoint.Y;

                                        if (changePoint.Y < 0)
                                        {
                                            updateTopMargin = newTop > 0;
                                            if (updateTopMargin) newMargin.Top = newTop;
                                        }
                                        else
                                        {
                                            updateTopMargin = (newTop + control.ActualHeight + newMargin.Bottom) <= designerCanvas.ActualHeight;
                                            if (updateTopMargin) newMargin.Top = newTop;
                                        }
                                        break;

                                    case VerticalAlignment.Bottom:
                                        // A Bottom-aligned control moves down by shrinking its
                                        // Bottom margin, so the sign of Y is flipped.
                                        var newBottom = newMargin.Bottom - changePoint.Y;

                                        if (changePoint.Y < 0)
                                        {
                                            updateTopMargin = newBottom > 0;
                                            if (updateTopMargin) newMargin.Bottom = newBottom;
                                        }
                                        else
                                        {
                                            updateTopMargin = (newBottom + control.ActualHeight + newMargin.Top) <= designerCanvas.ActualHeight;
                                            if (updateTopMargin) newMargin.Bottom = newBottom;
                                        }
                                        break;
                                }
                            }
                            // Every visited control is added even when neither flag is set, so one
                            // blocked control blocks that axis for the whole selection.
                            controlsToMove.Add(new Tuple<FrameworkElement, Thickness, bool, bool>(control, newMargin, updateLeftMargin, updateTopMargin));

                        }
                    }


                    MoveControls(controlsToMove);
                }
                
                // Make sure the currently selected item is visible in case of scroll viewer
                if (designerCanvas != null)
                {
                    // This runs whenever the item has a canvas parent, even when MoveControls
                    // moved nothing.
                    ISelectableComponent currentlySelectedItem = designerCanvas.SelectionService.CurrentlySelectedItem;
                    if (currentlySelectedItem is FrameworkElement)
                    {
                        (currentlySelectedItem as FrameworkElement).BringIntoView();
                    }
                }
            }
            catch (RFException ex)
            {
                RFLogger.LogError(ex);
            }
            // The drag delta is marked handled after a logged RFException too; only the early
            // return for a null item leaves it unset.
            e.Handled = true;
        }

        /// <summary>
        /// Whether the item sits in an IFormView, found through
        /// GetSelfAndParentByType&lt;RFViewBase&gt;. The answer is computed on first use and cached
        /// for the thumb's lifetime, so moving the item to another view does not refresh it.
        /// </summary>
        private bool IsForm
        {
            get
            {
                if (_isForm.HasValue) return _isForm.Value;
                
                var c = DesignerItem.GetSelfAndParentByType<RFViewBase>();

                _isForm = c != null && c is IFormView;
                return _isForm.Value;
            }
        }

        /// <summary>
        /// Applies the margins on an axis only if every entry allows that axis, so the selection
        /// moves as a group or not at all. An empty list makes both checks true and does nothing,
        /// and if neither axis is allowed the method returns at once.
        /// </summary>
        private static void MoveControls(IEnumerable<Tuple<FrameworkElement, Thickness, bool, bool>> controlsToMove)
        {

            // Reuses the list when it already is one, so the input sequence is not enumerated
            // again by the two All calls and the loop.
            List<Tuple<FrameworkElement, Thickness, bool, bool>> list = controlsToMove as List<Tuple<FrameworkElement, Thickness, bool, bool>> ??
                                                                    controlsToMove.ToList();

            
            var xDirection = list.All(c => c.Item3);
            var yDirection = list.All(c => c.Item4);
            
            if (xDirection == false && yDirection == false) return;
            
            foreach (var c in list)
            {
                var snapableControl = c.Item1 as ISnapableControl;
                var m = c.Item2;

                // IEEERemainder returns the offset from the nearest grid multiple, between -size/2
                // and size/2, so subtracting it rounds to that multiple. Example: with grid 10,
                // Left 27 gives -3 and becomes 30, while Left 24 gives 4 and becomes 20.
                if (snapableControl != null && snapableControl.SnapToFormGrid && snapableControl.SnappingGridSizeInPx > 0)
                {
                    var snappingGridSize = snapableControl.SnappingGridSizeInPx;
                    var top = Math.IEEERemainder(m.Top, snappingGridSize);
                    var left = Math.IEEERemainder(m.Left, snappingGridSize);

                    // Only Left and Top are snapped; Right and Bottom keep their values.
                    m = new Thickness(m.Left - left, m.Top - top, m.Right, m.Bottom);
                }

                if (xDirection)
                {
                    // Left and Right are written on this axis, so a Right-aligned control moves by
                    // its shifted Right margin; Top and Bottom keep their values.
                    c.Item1.Margin = new Thickness(m.Left, c.Item1.Margin.Top, m.Right, c.Item1.Margin.Bottom);
                }
                    
                if (yDirection)
                {
                    // This reads Margin.Left and Right back after the x write above, so a move on
                    // both axes keeps them.
                    c.Item1.Margin = new Thickness(c.Item1.Margin.Left, m.Top, c.Item1.Margin.Right, m.Bottom);
                }
            }
            
        }
    }
}
