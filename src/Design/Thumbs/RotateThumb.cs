/*
 * Rotates the selected design components about their centres, either by dragging the rotate handle
 * or with Alt+Left and Alt+Right in 5° steps while the handle's item is current. A drag records
 * the item's centre, the vector from that centre to the mouse, and every selected element's start
 * angle. Each DragDelta sets every element to its start angle plus the angle swept by the mouse,
 * and DragCompleted records one undo list per element. The keyboard path re-reads the start
 * angles, adds 5° to each current angle and records an undo list per step. _canvas,
 * _initialAngleInfo and _localInitAngle are shared by both paths.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.API.Undo;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

#endregion (Using)

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
    {
    public class RotateThumb : Thumb
        {
        /// <summary>
        /// Transform found on the item at drag start. When it is missing, a new RotateTransform(0)
        /// is set on the item instead.
        /// </summary>
        private RotateTransform _rotateTransform;
        /// <summary>
        /// Vector from _centerPoint to the mouse at drag start, both in _canvas coordinates.
        /// DragDelta measures the current mouse vector's angle against it.
        /// </summary>
        private Vector _startVector;
        private Point _centerPoint;
        private RFDesignerCanvas _canvas;
        /// <summary>
        /// Start angle, in degrees, of the DataContext item itself, used for its own entry in a key
        /// step's undo.
        /// </summary>
        private double _localInitAngle;
        /// <summary>
        /// Found once from DesignerItem's parent and then kept, like the other thumbs'
        /// ParentCanvas.
        /// </summary>
        private RFDesignerCanvas _parentCanvas;
        private Window _window;

        private FrameworkElement DesignerItem { get;
                                                set; }

        /// <summary>
        /// Start angle, in degrees, of each selected FrameworkElement, refilled by
        /// FillInitialAgleInfo. Mouse rotation adds to these values rather than to the current
        /// angle, so successive deltas don't pile up.
        /// </summary>
        private readonly Dictionary<FrameworkElement,double> _initialAngleInfo = new Dictionary<FrameworkElement, double>(); 


        public RotateThumb()
            {
            Loaded += RotateThumbLoaded;
            Unloaded += RotateThumbUnloaded;
            DragDelta += RotateThumbDragDelta;
            DragStarted += RotateThumbDragStarted;
            DragCompleted += RotateThumbDragCompleted;
            }

        #region Rotate Thumb Loaded

        private void RotateThumbLoaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            if (window == null)
            {
                return;
            }

            // Removing first avoids a double handler after a repeated load, and handledEventsToo
            // lets the handler see keys that were already handled.
            window.RemoveHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown));
            window.AddHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnWindowPreviewKeyDown), true);
            _window = window;
        }

        /// <summary>
        /// Leaves the window's key preview, so an unloaded thumb is neither kept alive by the
        /// window nor reacts to keys; Loaded attaches the handler again when it comes back.
        /// </summary>
        private void RotateThumbUnloaded(object sender, RoutedEventArgs e)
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
        /// Same check as the resize handles: the key's source must be the current item or one of
        /// its ancestors, and a non-FrameworkElement source counts as null.
        /// </summary>
        private bool IsValidControlSource(DependencyObject source)
        {
            if (source == null)
            {
                return false;
            }
            var designControl = DataContext as FrameworkElement;
            // Only the thumb of the current item takes the key, so a key turns the selection once,
            // not once per selected item.
            var designerCanvas = designControl != null ? VisualTreeHelper.GetParent(designControl) as RFDesignerCanvas : null;
            return designerCanvas != null && designerCanvas.SelectionService.CurrentlySelectedItem == designControl && designControl.IsDescendantOf(source);
        }

        /// <summary>
        /// Occurs just before KeyDown event
        /// </summary>
        /// <param name="sender">RotateThumb</param>
        /// <param name="e">KeyEventArgs</param>
        protected void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (!IsValidControlSource(e.Source as FrameworkElement))
            {
                return;
            }
            // While Alt is held, WPF reports the arrow as Key.System, so the arrow itself is read
            // from Keyboard.IsKeyDown. Alt must be the only modifier. Right turns by +5°, which is
            // clockwise on screen, and Left by −5°.
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.Key == Key.System)
            {
                if (Keyboard.IsKeyDown(Key.Right))
                {
                    RotateControl(5);
                    return;
                }

                if (Keyboard.IsKeyDown(Key.Left))
                {
                    RotateControl(-5);
                }
            }
        }

        /// <summary>
        /// Sets the angle of each selected element except line controls, form tables and elements
        /// being edited. With usingMouse, angle is the total sweep since drag start, added to each
        /// element's recorded start angle. Without it, angle is a step added to the current angle.
        /// Example: an element at 30° goes to 45° with a mouse sweep of 15, and a later sweep of 20
        /// gives 50°, not 65°.
        /// </summary>
        private void RotateControl(double angle,bool usingMouse = false)
        {
            DesignerItem = DataContext as FrameworkElement;
            if (DesignerItem == null)
            {
                return;
            }
            var designerCanvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas;
            if (designerCanvas == null)
            {
                return;
            }
            if (!usingMouse)
            {
                // For the keyboard path, the start angles are taken again before each step so undo
                // returns to the angle just before that step. They are taken on the item's canvas.
                _canvas = designerCanvas;
                FillInitialAgleInfo();
            }
            foreach (
                var component in
                    designerCanvas.SelectionService.SelectedComponents().OfType<FrameworkElement>())
            {
                if ((component is IRFLineControl) || (component is IFormTable))
                {
                    continue;
                }
                var designControl = component as IEditibaleControl;
                if (designControl != null && designControl.IsEditing)
                {
                    continue;
                }

                // The centre is used as origin, so turning doesn't move the element's centre. Undo
                // sets the same origin.
                component.RenderTransformOrigin = new Point(0.5, 0.5);

                var rotatetransform = component.RenderTransform as RotateTransform;
                var oldAngle = 0.0;
                
                if (rotatetransform == null)
                {
                    // An element with no RotateTransform, or with another transform type, starts
                    // from 0 and gets a new RotateTransform that replaces its transform.
                    rotatetransform = new RotateTransform(0);
                    component.RenderTransform = rotatetransform;
                }
                else
                {
                    // With the mouse, the start angle is the one recorded at drag start, or 0 for
                    // an element that was not recorded. With keys, it is the transform's current
                    // angle.
                    oldAngle = usingMouse? _initialAngleInfo.ContainsKey(component)? _initialAngleInfo[component]: 0d:rotatetransform.Angle;
                }

                rotatetransform.Angle = oldAngle + angle;

                // Asks layout to run again after the angle change.
                component.InvalidateMeasure();
                if (!usingMouse)
                {
                    // Called for each element, but GenerateUndoActions without addAll acts only
                    // for DesignerItem, so one list per key step covers the whole selection.
                    GenerateUndoActions(component);
                }
            }
        }
        private RFDesignerCanvas ParentCanvas
                {
                get { return _parentCanvas ?? (_parentCanvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas); }
                }
        #endregion
        #region Rotate Thumb Drag Started

        private void RotateThumbDragStarted(object sender, DragStartedEventArgs e)
            {
            DesignerItem = DataContext as FrameworkElement;
            if (DesignerItem == null)
                {
                return;
                }


            _canvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas;

            // Without a canvas, _canvas stays null and every DragDelta returns at once.
            if (_canvas == null) return;

            // The pivot is the element's centre on the canvas, the point it rotates about.
            _centerPoint = 
                DesignerItem.TranslatePoint(new Point(DesignerItem.ActualWidth / 2, DesignerItem.ActualHeight / 2), _canvas);
            // Start vector from the centre to the mouse. Example: a mouse 10 pixels right of the
            // centre gives (10, 0).
            Point startPoint = Mouse.GetPosition(_canvas);
            _startVector = 
                Point.Subtract(startPoint, _centerPoint);

            _rotateTransform = DesignerItem.RenderTransform as RotateTransform;
            if (_rotateTransform == null)
                {
                // A missing or non-rotate transform is replaced by a zero rotation before the
                // start angles are read.
                DesignerItem.RenderTransform = 
                    new RotateTransform(0);
                }

            FillInitialAgleInfo();
            }

        /// <summary>
        /// Records the current angle of every selected FrameworkElement on _canvas, including ones
        /// RotateControl later skips. The DataContext item's angle also goes to _localInitAngle.
        /// With no _canvas, the map is left empty.
        /// </summary>
        private void FillInitialAgleInfo()
        {
            _initialAngleInfo.Clear();
            if (_canvas == null)
            {
                return;
            }
            foreach (var component in _canvas.SelectionService.SelectedComponents())
            {
                var element = component as FrameworkElement;
                if (element == null)
                {
                    continue;
                }
                var rt = element.RenderTransform as RotateTransform;
                _initialAngleInfo.Add(element, rt == null? 0d: rt.Angle);
                if (element == DesignerItem)
                {
                    _localInitAngle = rt == null ? 0d : rt.Angle;
                }
            }
        }

        #endregion
        #region Rotate Thumb Drag Delta

        private void RotateThumbDragDelta(object sender, DragDeltaEventArgs e)
            {
            if (_canvas == null) return; 

            Point currentPoint = Mouse.GetPosition(_canvas);
            Vector deltaVector = 
                Point.Subtract(currentPoint, _centerPoint);

            // Vector.AngleBetween gives the signed angle, in degrees between −180 and 180, from
            // the start vector to the current one. Example: a start of (10, 0) and a current
            // vector of (0, 10) give 90, so each element turns 90° clockwise from its start angle.
            double angle = 
                Vector.AngleBetween(_startVector, deltaVector);

            RotateControl(angle,true);
            }

        #endregion

        #region Rotate Thumb Drag Completed

        /// <summary>
        /// Records one undo list per selected element, each restoring the angle recorded at drag
        /// start. Components that are not FrameworkElements arrive as null and are skipped by
        /// GenerateUndoActions.
        /// </summary>
        private void RotateThumbDragCompleted(object sender, DragCompletedEventArgs e)
            {
            var designerCanvas = VisualTreeHelper.GetParent(DesignerItem) as RFDesignerCanvas;
            if (designerCanvas == null)
            {
                return;
            }
            foreach (var component in designerCanvas.SelectionService.SelectedComponents())
            {
                if (component != null && component.IsSelected)
                {
                    GenerateUndoActions(component as FrameworkElement, true);
                }
            }
            }

        private void GenerateUndoActions(FrameworkElement designItem, bool addAll = false)
        {
            if (designItem == null)
            {
                return;
            }
            var undoAction = new List<RFUndoAction>();
            
            // addAll restores the angle taken at drag start for any element. Otherwise (a key
            // step) the element bound to this thumb records one step for the whole selection: its
            // own entry uses _localInitAngle, the others the angles taken before the step.
            if (addAll)
            {
                // An element not recorded at drag start gets no undo action.
                if (!_initialAngleInfo.ContainsKey(designItem))
                {
                    return;
                }
                var designItemAngle = _initialAngleInfo[designItem];
                undoAction.Add(new RFUndoAction
                {
                    Undo = () =>
                    {
                        designItem.RenderTransformOrigin = new Point(0.5, 0.5);
                        designItem.RenderTransform = new RotateTransform(designItemAngle);

                    }
                });

            }
            else
            {
                if (designItem != DesignerItem)
                {
                    return;
                }
                // The angle is taken now, so a later gesture does not change what this undo
                // restores.
                var localInitAngle = _localInitAngle;
                var ua = new RFUndoAction
                {
                    Undo = () =>
                    {
                        designItem.RenderTransformOrigin = new Point(0.5, 0.5);
                        designItem.RenderTransform = new RotateTransform(localInitAngle);

                    }
                };
                undoAction.Add(ua);
                // Each element and angle is copied into a local, so every closure keeps its own
                // values.
                foreach (var info in _initialAngleInfo.Where(i => i.Key != designItem))
                {
                    var element = info.Key;
                    var elementAngle = info.Value;
                    undoAction.Add(new RFUndoAction
                    {
                        Undo = () =>
                        {
                            element.RenderTransformOrigin = new Point(0.5, 0.5);
                            element.RenderTransform = new RotateTransform(elementAngle);
                        }
                    });
                }
            }
            // The list goes, through ParentCanvas, to the workspace's undo manager in FormDesigner
            // mode.
            ParentCanvas.SelectionService.WorkSpaceViewModel.UndoMgr.CreateSimpleUndoList(UndoModes.FormDesigner,undoAction);
        }
        #endregion
    }
}
