/*
 * Resizes the selected design components when a resize handle of the designer item is dragged, or
 * when an arrow key is pressed with Shift or Ctrl+Shift while that item is current. DragStarted
 * records each eligible element's size and margin and shows a size adorner on the canvas.
 * DragDelta then changes height, width and margin per element, on the edge this handle stands for.
 * DragCompleted turns the recorded values into one undo list and removes the adorners. The
 * keyboard path replays the same three handlers, in that order, through PerformResize, and the
 * handle's own HorizontalAlignment and VerticalAlignment choose the edge it moves.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Undo;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

#endregion (Using)

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
	{
	/// <summary>
	/// The thumb's DataContext is read as the designer item it belongs to. Each handle's alignment
	/// names its edge: Right or Left acts on width, Bottom or Top on height.
	/// </summary>
	public class ResizeThumb : Thumb 
		{	
        RotateTransform rotateTransform;  
        /// <summary>
        /// Rotation of the element being resized, in radians so it can go straight into Math.Sin
        /// and Math.Cos.
        /// </summary>
        private double _angle;
        /// <summary>
        /// RenderTransformOrigin of that element, in relative units from 0 to 1. It scales how far
        /// the margin is shifted to keep the element in place while rotated.
        /// </summary>
        private Point _transformOrigin;
        /// <summary>
        /// _rfDesignerCanvas is found again at each drag start, whereas _parentCanvas, read through
        /// ParentCanvas, is found once and then kept.
        /// </summary>
        private RFDesignerCanvas _rfDesignerCanvas;
        private RFDesignerCanvas _parentCanvas;
        /// <summary>
        /// Window whose PreviewKeyDown this thumb listens to, kept so Unloaded can detach from that
        /// same window.
        /// </summary>
        private Window _window;

        /// <summary>
        /// Element the handlers are working on: first the DataContext item, then, during DragDelta,
        /// each selected element in turn.
        /// </summary>
        private FrameworkElement DesignerItem { get;
                                                set; }


        /// <summary>
        /// Size adorners added at drag start. They are removed from the adorner layer at drag end.
        /// </summary>
        private readonly List<Adorner> _adorners = new List<Adorner>();

        #region ResizeInfo

        /// <summary>
        /// Size and margin of one element at drag start, which undo restores. Sizing takes
        /// ActualWidth and ActualHeight, so undo sets explicit sizes even on an element that was
        /// sized automatically.
        /// </summary>
        private class ResizeInfo
            {
        public Size Sizing;
                public readonly Thickness Margin;
        public ResizeInfo(FrameworkElement uiObject)
                    {
                    Sizing = new Size(uiObject.ActualWidth, uiObject.ActualHeight);
                    Margin = uiObject.Margin;
                    }
                }

        #endregion
        /// <summary>
        /// Elements resized by the current gesture, with their start values. DragStarted fills it
        /// and GenerateUndoActions empties it, and only elements in it get an undo entry.
        /// </summary>
        private readonly Dictionary<FrameworkElement, ResizeInfo> ResizeObjectList = new Dictionary<FrameworkElement, ResizeInfo>();

        #region Constructor

        /// <summary>
		/// Constructor, Hooks up drag events
		/// </summary>
		public ResizeThumb()
			{
            Loaded += ResizeThumbLoaded;
            Unloaded += ResizeThumbUnloaded;
            // The three drag handlers depend on running in order: DragDelta uses the canvas found
            // at start, and DragCompleted needs the list built there.
            DragStarted += ResizeThumbDragStarted;
            DragDelta += ResizeThumbDragDelta;
            DragCompleted += ResizeThumbDragCompleted;
            }

        #endregion

        #region ResizeThumbLoaded

        private void ResizeThumbLoaded(object sender, RoutedEventArgs e)
        {
            // Window.GetWindow gives null while the thumb is not in a window's tree, and then no
            // key handler is attached.
            Window window = Window.GetWindow(this);
            if (window == null)
            {
                return;
            }

            // Removing first keeps a thumb loaded more than once from holding two handlers. The
            // handler is added with handledEventsToo set to true, so it still sees keys that an
            // inner element already marked handled.
            window.RemoveHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown));
            window.AddHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown), true);
            _window = window;
        }

        /// <summary>
        /// Leaves the window's key preview, so an unloaded thumb is neither kept alive by the
        /// window nor reacts to keys; Loaded attaches the handler again when it comes back.
        /// </summary>
        private void ResizeThumbUnloaded(object sender, RoutedEventArgs e)
        {
            if (_window != null)
            {
                _window.RemoveHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown));
                _window = null;
            }
        }

        #endregion

        #region OnWindowPreviewKeyDown
        /// <summary>
        /// Decides whether this thumb acts on a key. A source that is not a FrameworkElement
        /// arrives as null and is refused. Otherwise the key's source must be the item itself or
        /// one of its ancestors, such as the canvas holding focus.
        /// </summary>
        private bool IsValidControlSource(DependencyObject source)
        {
            if (source == null)
            {
                return false;
            }
            var designControl = DataContext as FrameworkElement;
            // Only the thumbs of the current item take the key, so a key resizes the selection
            // once, not once per selected item.
            var designerCanvas = designControl != null ? VisualTreeHelper.GetParent(designControl) as RFDesignerCanvas : null;
            return designerCanvas != null && designerCanvas.SelectionService.CurrentlySelectedItem == designControl && designControl.IsDescendantOf(source);
        }

        /// <summary>
        /// Occurs just before KeyDown event
        /// </summary>
        /// <param name="sender">ResizeThumb</param>
        /// <param name="e">KeyEventArgs</param>
        protected void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (!IsValidControlSource(e.Source as FrameworkElement))
            {
                return;
            }
            if (e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Down)
            {
                var modifierKeys = Keyboard.Modifiers;
                double change;
                // Modifiers must match exactly. Shift alone moves the edge by 5, and Ctrl+Shift by
                // 0.5 passed through ToPx. Any other combination, including no modifier, returns
                // without handling the key, so plain arrows keep their usual effect.
                switch (modifierKeys)
                {
                    case ModifierKeys.Control | ModifierKeys.Shift:
                        change = 0.5.ToPx();
                        break;
                    case ModifierKeys.Shift:
                        change = 5;
                        break;
                    default:
                        return;
                }

                ResizeControl(e.Key, change);
                // The key is marked handled even when ResizeControl finds no matching edge, so
                // later handlers that skip handled events ignore it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps an arrow key to a drag on this handle. Only a Right handle answers Right and Left,
        /// only a Bottom handle answers Up and Down, and Left and Top handles ignore keys. Example:
        /// Shift+Right on the right handle gives DragDeltaEventArgs(5, 0), which widens each
        /// selected element by 5.
        /// </summary>
        private void ResizeControl(Key key, double changeInPx)
        {
            DesignerItem = DataContext as FrameworkElement;
            if (DesignerItem == null)
            {
                return;
            }
            // Corner handles leave the keys to the edge handles.
            if (HorizontalAlignment != System.Windows.HorizontalAlignment.Stretch && VerticalAlignment != System.Windows.VerticalAlignment.Stretch)
            {
                return;
            }
            if (key == Key.Right && HorizontalAlignment == System.Windows.HorizontalAlignment.Right)
            {
                PerformResize(new DragDeltaEventArgs(changeInPx, 0));
                return;
            }

            if (key == Key.Left && HorizontalAlignment == System.Windows.HorizontalAlignment.Right)
            {
                PerformResize(new DragDeltaEventArgs(-changeInPx, 0));
                return;
            }

            if (key == Key.Up && VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
            {
                PerformResize(new DragDeltaEventArgs(0, -changeInPx));
                return;
            }

            if (key == Key.Down && VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
            {
                PerformResize(new DragDeltaEventArgs(0, changeInPx));
            }

        }

        /// <summary>
        /// Replays a full drag, so a key step gets the same start values, adorners and undo entry
        /// as a mouse drag. The null event args are never read by DragStarted or DragCompleted.
        /// </summary>
        private void PerformResize(DragDeltaEventArgs dragDeltaEventArgs)
        {
            ResizeThumbDragStarted(this, null);
            ResizeThumbDragDelta(this, dragDeltaEventArgs);
            ResizeThumbDragCompleted(this, null);
        }
        #endregion
        private RFDesignerCanvas ParentCanvas
                {
            // Looked up from DesignerItem's visual parent on first use and kept for the life of
            // the thumb, even if DesignerItem later changes. A parent that is not an
            // RFDesignerCanvas leaves it null, and the lookup runs again next time.
            get { return _parentCanvas ?? (_parentCanvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas); }
                }

        #region ResizeThumbDragStarted
		/// <summary>
		/// Handles the DragStarted event
		/// </summary>
		private void ResizeThumbDragStarted(object sender, DragStartedEventArgs e)
			{
                // Cleared first, so values from an earlier gesture don't linger into this one.
                ResizeObjectList.Clear();
                DesignerItem = DataContext as FrameworkElement;

                if (DesignerItem != null)
                {
                    _rfDesignerCanvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas;
                }

                // Without a canvas there is no selection to resize, so nothing is recorded and no
                // adorner is shown.
                if (_rfDesignerCanvas == null)
                {
                    return;
                }

                foreach (ISelectableComponent component in _rfDesignerCanvas.SelectionService.SelectedComponents())
                {
                    // Line controls and elements being edited in place are left out, both here and
                    // in DragDelta.
                    if ((component is FrameworkElement) && !(component is IRFLineControl))
                    {
                        var designControl = component as IEditibaleControl;
                        if (designControl == null || !designControl.IsEditing)
                        {
                            var fe = component as FrameworkElement;

                            ResizeObjectList.Add(fe, new ResizeInfo(fe));

                            // The origin and angle are overwritten for each selected element;
                            // DragDelta takes each element's own again before resizing it.
                            _transformOrigin = fe.RenderTransformOrigin;

                            rotateTransform = fe.RenderTransform as RotateTransform;
                            if (rotateTransform != null)
                            {
                                // Degrees to radians: an angle of 90° becomes π/2.
                                _angle = rotateTransform.Angle * Math.PI / 180.0;
                            }
                            else
                            {
                                _angle = 0.0d;
                            }

                            // Add Adorners to Canvas; the size adorner needs a design component
                            // (an RFGrid or a design host is resized without one).
                            AdornerLayer adLayer = AdornerLayer.GetAdornerLayer(_rfDesignerCanvas);
                            if (adLayer != null && fe is IDesignComponent)
                            {
                                // One adorner per element. All of them stay in _adorners until
                                // DragCompleted.
                                var sizeAdorner = new ComponentSizeAdorner(fe as IDesignComponent);
                                _adorners.Add(sizeAdorner);
                                adLayer.Add(sizeAdorner);
                            }
                        }
                    }
                }
			}

        #endregion

        #region ResizeThumbDragDelta

		/// <summary>
		/// Handles the DragDelta event
		/// </summary>
		private void ResizeThumbDragDelta(object sender, DragDeltaEventArgs e)
			{
            // Each selected element is resized by the same handle delta, on the edge this handle
            // stands for, so a right-handle drag widens all of them at once.
            try
                {
                foreach (ISelectableComponent component in _rfDesignerCanvas.SelectionService.SelectedComponents())
                    {
                    if ((component is FrameworkElement) && !(component is IRFLineControl))
                        {
                        DesignerItem = component as FrameworkElement;
                        // Each element is resized in its own rotation, about its own origin.
                        _transformOrigin = DesignerItem.RenderTransformOrigin;
                        rotateTransform = DesignerItem.RenderTransform as RotateTransform;
                        _angle = rotateTransform != null ? rotateTransform.Angle * Math.PI / 180.0 : 0.0d;

                          var designControl = component as IEditibaleControl;
                            if (designControl == null || !designControl.IsEditing)
                            {
                                    var parentHeight = ParentCanvas != null ? ParentCanvas.ActualHeight : 0d;
                                    // A handle whose VerticalAlignment is neither Bottom nor Top,
                                    // such as a stretched left or right edge handle, leaves the
                                    // height alone.
                                    switch (VerticalAlignment)
                                    {
                                        case VerticalAlignment.Bottom:
                                            // Clamped so the height can't drop below MinHeight.
                                            // With ActualHeight 60 and MinHeight 20, dragging the
                                            // bottom handle up by 50 gives min(50, 40) = 40,
                                            // leaving a height of 20. Dragging it down gives a
                                            // negative value, which grows the height.
                                            double deltaVertical1 = Math.Min(-e.VerticalChange, DesignerItem.ActualHeight - DesignerItem.MinHeight);
                                            // The margin is shifted so the edge opposite the
                                            // handle stays where it is in the rotated frame. At an
                                            // angle of 0 the sin term and the 1−cos term are both
                                            // 0, so the margin does not change.
                                            // An auto (NaN) height is resized from the actual one.
                                            var height1 = (double.IsNaN(DesignerItem.Height) ? DesignerItem.ActualHeight : DesignerItem.Height) - deltaVertical1;
                                            // A height that is negative or not smaller than the
                                            // parent canvas is rejected, and the margin is then
                                            // left as it is. If the parent is missing,
                                            // parentHeight is 0 and every height change is
                                            // rejected.
                                            if (height1 >= 0 && height1 < parentHeight)
                                                {
                                                DesignerItem.Margin = new Thickness(DesignerItem.Margin.Left - deltaVertical1 * _transformOrigin.Y * Math.Sin(-_angle),
                                                    DesignerItem.Margin.Top + _transformOrigin.Y * deltaVertical1 * (1 - Math.Cos(-_angle)), DesignerItem.Margin.Right,
                                                                      DesignerItem.Margin.Bottom);
                                                DesignerItem.Height = height1;
                                                }
										break;
                                        case VerticalAlignment.Top:
                                            // Same clamp with the sign reversed, because moving
                                            // the top handle down (a positive change) shrinks the
                                            // element. At angle 0, dragging it down by 10 adds 10
                                            // to the top margin and takes 10 off the height, so
                                            // the bottom edge stays put.
                                            double deltaVertical = Math.Min(e.VerticalChange, DesignerItem.ActualHeight - DesignerItem.MinHeight);
                                            var height = (double.IsNaN(DesignerItem.Height) ? DesignerItem.ActualHeight : DesignerItem.Height) - deltaVertical;
                                            if (height >= 0 && height < parentHeight)
                                                {
                                                DesignerItem.Margin = new Thickness(DesignerItem.Margin.Left + deltaVertical * Math.Sin(-_angle)- 
                                                _transformOrigin.Y * deltaVertical * Math.Sin(-_angle),
                                                    DesignerItem.Margin.Top + deltaVertical * Math.Cos(-_angle)+ 
                                                    _transformOrigin.Y * deltaVertical * (1 - Math.Cos(-_angle)), DesignerItem.Margin.Right,
                                                                      DesignerItem.Margin.Bottom);
                                                DesignerItem.Height = height;
                                                }
                                            break;
                                    }
                                    // A handle whose HorizontalAlignment is neither Left nor Right
                                    // leaves the width alone.
                                    switch (HorizontalAlignment)
                                    {
                                        case HorizontalAlignment.Left:
                                            // Clamped to ActualWidth − MinWidth, like the heights.
                                            // At angle 0 the left margin moves by the change and
                                            // the width shrinks by it, so the right edge stays
                                            // where it is.
                                            double deltaHorizontal2 = Math.Min(e.HorizontalChange, DesignerItem.ActualWidth - DesignerItem.MinWidth);
                                            DesignerItem.Margin = new Thickness(DesignerItem.Margin.Left + deltaHorizontal2 * Math.Cos(_angle) +
                                                _transformOrigin.X * deltaHorizontal2 * (1 - Math.Cos(_angle)), DesignerItem.Margin.Top + deltaHorizontal2 * Math.Sin(_angle)
                                                - _transformOrigin.X * deltaHorizontal2 * Math.Sin(_angle), DesignerItem.Margin.Right,
                                                                  DesignerItem.Margin.Bottom);
                                            var width2 = (double.IsNaN(DesignerItem.Width) ? DesignerItem.ActualWidth : DesignerItem.Width) - deltaHorizontal2;
                                            // Width is only kept non-negative here. Unlike height,
                                            // it is not bounded by the parent canvas.
                                            if (width2 >= 0)
                                            {
                                                DesignerItem.Width = width2;
                                            }

                                            break;
                                        case HorizontalAlignment.Right:
                                            // For the right handle, dragging right by 5 gives −5,
                                            // so the width grows by 5. At angle 0 the (1 − cos)
                                            // and sin terms are both 0, so the margin does not
                                            // change.
                                            double deltaHorizontal1 = Math.Min(-e.HorizontalChange, DesignerItem.ActualWidth - DesignerItem.MinWidth);
                                            DesignerItem.Margin = new Thickness(DesignerItem.Margin.Left + deltaHorizontal1 * _transformOrigin.X * (1 - Math.Cos(_angle)),
                                                DesignerItem.Margin.Top - _transformOrigin.X * deltaHorizontal1 * Math.Sin(_angle), DesignerItem.Margin.Right,
                                                                  DesignerItem.Margin.Bottom);
                                            var width1 = (double.IsNaN(DesignerItem.Width) ? DesignerItem.ActualWidth : DesignerItem.Width) - deltaHorizontal1;
                                            if (width1 >= 0)
                                                {
                                                DesignerItem.Width = width1;
                                                }

                                            break;
                                    }
                             }
                        }
                    }
                }
            catch (RFException ex)
                {
                // An RFException is logged, and the rest of the selection is skipped for this
                // delta. Other exceptions are not caught here.
                RFLogger.LogError(ex);
                }
            e.Handled = true;
			}
		#endregion



        #region ResizeThumbDragCompleted

        /// <summary>
        /// Handles the DragCompleted event
        /// </summary>
        private void ResizeThumbDragCompleted(object sender, DragCompletedEventArgs e)
            {
                try
                {
                    // Undo actions are built first, while ResizeObjectList still holds the start
                    // values, because GenerateUndoActions empties it.
                    GenerateUndoActions();

                    AdornerLayer adLayer = AdornerLayer.GetAdornerLayer(_rfDesignerCanvas);
                    if (adLayer != null)
                    {
                        // Every adorner from the start of the gesture is removed together, and the
                        // list is emptied for the next gesture.
                        foreach (Adorner sizeAdorner in _adorners)
                        {
                            adLayer.Remove(sizeAdorner);
                        }
                        _adorners.Clear();
                    }
                    
                }
                catch (RFException ex)
                {
                    RFLogger.LogError(ex);
                }
            }





        /// <summary>
        /// Builds one undo list for the gesture. Each selected element that was recorded at drag
        /// start gets an action restoring its start height, width and margin. Elements deselected
        /// since then, or never recorded, get none. The list goes to the workspace's undo manager
        /// in FormDesigner mode.
        /// </summary>
        private void GenerateUndoActions()
            {
            var undoaction =
                ParentCanvas.SelectionService.SelectedComponents().OfType<FrameworkElement>().Where(
                    fe => ResizeObjectList.ContainsKey(fe))
                    .Select(fe => new { Fe = fe, ri = ResizeObjectList[fe] })
                    .Select(a => new RFUndoAction
                        {
                        Undo = () =>
                        {
                            a.Fe.Height = a.ri.Sizing.Height;
                            a.Fe.Width = a.ri.Sizing.Width;
                            a.Fe.Margin = a.ri.Margin;
                        }
                        }).ToList();
            // Cleared after the actions have captured their entries, which they keep through their
            // closures.
            ResizeObjectList.Clear();
            ParentCanvas.SelectionService.WorkSpaceViewModel.UndoMgr.CreateSimpleUndoList(UndoModes.FormDesigner,undoaction);
            }

        #endregion
        }
    }
