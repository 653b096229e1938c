using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.API.Undo;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design
{
    /// <summary>
    /// The design surface of a part of a view. Each child is placed by its left and top Margin at
    /// its desired size. In design mode a click selects the child under the mouse (Ctrl or Shift
    /// toggles it), a drag on the empty surface draws a selection band, and with an insert tool
    /// armed the drag gives the place and size of the new component.
    /// </summary>
    public class RFDesignerCanvas : Panel
    {
        private readonly RFViewBase _view;

        /// <summary>
        /// Where the mouse went down to drag out a new component; null when no insert is under way.
        /// </summary>
        private Point? _insertStartPoint;

        public RFDesignerCanvas()
            : this(null)
        {
        }

        public RFDesignerCanvas(RFViewBase view)
        {
            _view = view;
            ContextMenu = new RFContextMenu();
        }

        #region Properties

        /// <summary>
        /// The view this surface is a part of; null for a surface built without one.
        /// </summary>
        public RFViewBase View
        {
            get { return _view; }
        }

        /// <summary>
        /// The selection service of the view's workspace. While there is none (no view, or no
        /// workspace yet), an empty service that selects nothing.
        /// </summary>
        public ComponentSelectionService SelectionService
        {
            get
            {
                var service = View != null ? View.GetService(typeof(IRFComponentSelectionService)) as ComponentSelectionService : null;
                return service ?? ComponentSelectionService.Empty;
            }
        }

        /// <summary>
        /// The adorner layer above this surface; null while the surface is not under an adorner
        /// decorator.
        /// </summary>
        public AdornerLayer AdornerLayer
        {
            get { return AdornerLayer.GetAdornerLayer(this); }
        }

        private IRFCommandService CommandService
        {
            get { return View != null ? View.GetService(typeof(IRFCommandService)) as IRFCommandService : null; }
        }

        private bool IsInDesignMode
        {
            get { return View != null && View.Mode == ViewMode.Design; }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Children are measured without limit; the surface asks for the extent they cover.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var extent = new Size();
            foreach (UIElement child in InternalChildren)
            {
                if (child == null) continue;
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                extent.Width = Math.Max(extent.Width, child.DesiredSize.Width);
                extent.Height = Math.Max(extent.Height, child.DesiredSize.Height);
            }
            return extent;
        }

        /// <summary>
        /// The desired size includes the margin, so a child arranged from the origin lands at its
        /// Margin.Left and Margin.Top.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                if (child == null) continue;
                child.Arrange(new Rect(child.DesiredSize));
            }
            return finalSize;
        }

        /// <summary>
        /// A child is aligned left and top, as the move and resize thumbs expect.
        /// A selected child that is removed leaves the selection.
        /// An added child gets the designer's context menu, as the surface does.
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            var element = visualAdded as FrameworkElement;
            if (element != null)
            {
                element.HorizontalAlignment = HorizontalAlignment.Left;
                element.VerticalAlignment = VerticalAlignment.Top;
                if (element.ContextMenu == null) element.ContextMenu = new RFContextMenu();
            }
            // A form control added or loaded into a part takes the view's mode.
            var formControl = visualAdded as IFormControl;
            if (formControl != null && View != null)
                formControl.Mode = View.Mode;
            var removed = visualRemoved as ISelectableComponent;
            if (removed != null && removed.IsSelected) SelectionService.RemoveFromSelection(removed);
        }

        #endregion

        #region Mouse and focus

        /// <summary>
        /// The surface the user works on becomes the view's active surface. In design mode the
        /// child that was clicked is selected; with Ctrl or Shift it is added to or removed from
        /// the selection. A design host selects itself.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (View == null) return;

            View.SetActiveSurface(this);
            if (!IsInDesignMode) return;

            var component = GetChildOf(e.Source as DependencyObject) as ISelectableComponent;
            if (component == null || component is RFComponentDesignHost || !component.CanSelect) return;

            var selectionService = SelectionService;
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
            {
                if (component.IsSelected)
                    selectionService.RemoveFromSelection(component);
                else
                    selectionService.AddToSelection(component);
            }
            else if (!component.IsSelected)
            {
                selectionService.SelectComponenet(component);
                // The move thumb now covers the child, so a right-click opens the child's menu
                // here, as the thumb does.
                var element = component as FrameworkElement;
                if (e.ChangedButton == MouseButton.Right && element != null && element.ContextMenu != null)
                {
                    element.ContextMenu.PlacementTarget = element;
                    element.ContextMenu.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// A press on the empty surface in design mode: with an insert tool armed, the left button
        /// starts dragging out the new component; otherwise the selection is cleared and the left
        /// button starts a selection band.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.OriginalSource != this || !IsInDesignMode) return;

            _insertStartPoint = null;
            var point = e.GetPosition(this);
            var adornerLayer = AdornerLayer;
            var commandService = CommandService;

            if (commandService != null && commandService.ToolBoxSrv != null && commandService.ToolBoxSrv.ItemToBeInserted != null)
            {
                if (e.ChangedButton != MouseButton.Left) return;

                _insertStartPoint = point;
                if (adornerLayer != null)
                {
                    // The preview takes the mouse and removes itself on mouse up, so its mouse up
                    // ends the insert.
                    var preview = new InsertControlPreviewAdorner(this, point);
                    preview.MouseUp += OnInsertPreviewMouseUp;
                    adornerLayer.Add(preview);
                }
            }
            else
            {
                SelectionService.ClearSelection();
                if (e.ChangedButton == MouseButton.Left && adornerLayer != null)
                {
                    adornerLayer.Add(new SelectionBandAdorner(this, point));
                }
            }
        }

        /// <summary>
        /// Ends an insert whose mouse up reached the surface rather than the preview.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                InsertComponent(e.GetPosition(this));
            }
        }

        private void OnInsertPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ((UIElement)sender).MouseUp -= OnInsertPreviewMouseUp;
            InsertComponent(e.GetPosition(this));
        }

        /// <summary>
        /// Focus moving into the surface makes it the view's active surface.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (View != null && (bool)e.NewValue)
            {
                View.SetActiveSurface(this);
            }
        }

        #endregion

        #region Insert

        /// <summary>
        /// Puts the armed tool's component into the rectangle dragged from the press point to
        /// endPoint (a line runs from one to the other), records the undo step and ends the tool.
        /// A click without a drag keeps the component's own size.
        /// </summary>
        private void InsertComponent(Point endPoint)
        {
            if (!_insertStartPoint.HasValue) return;
            var startPoint = _insertStartPoint.Value;
            _insertStartPoint = null;

            var commandService = CommandService;
            if (commandService == null || commandService.ToolBoxSrv == null) return;
            var toolBox = commandService.ToolBoxSrv;

            var element = toolBox.ItemToBeInserted as FrameworkElement;
            if (element != null && element.Parent == null && IsInDesignMode)
            {
                // A drag that ends outside the surface is held to its edges.
                endPoint = new Point(Math.Max(0, Math.Min(ActualWidth, endPoint.X)), Math.Max(0, Math.Min(ActualHeight, endPoint.Y)));
                var rect = new Rect(startPoint, endPoint);

                var line = element as IRFLineControl;
                if (line != null)
                {
                    line.StartPoint = startPoint;
                    line.EndPoint = endPoint;
                    element.Width = rect.Width;
                    element.Height = rect.Height;
                }
                else
                {
                    element.Margin = new Thickness(rect.Left, rect.Top, 0, 0);
                    if (rect.Width >= SystemParameters.MinimumHorizontalDragDistance) element.Width = rect.Width;
                    if (rect.Height >= SystemParameters.MinimumVerticalDragDistance) element.Height = rect.Height;
                }

                var children = Children;
                // As for a paste, undoing removes this instance from this surface.
                if (View.WorkspaceViewModel != null && View.WorkspaceViewModel.UndoMgr != null)
                {
                    View.WorkspaceViewModel.UndoMgr.CreateSimpleUndo(UndoModes.Insert, () => children.Remove(element));
                }
                children.Add(element);
            }
            toolBox.InsertOperationCompleted();
        }

        #endregion

        /// <summary>
        /// The child of this surface that holds source, or null when source is not inside one.
        /// </summary>
        private UIElement GetChildOf(DependencyObject source)
        {
            var element = source;
            while (element != null)
            {
                var parent = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
                if (parent == this) return element as UIElement;
                element = parent;
            }
            return null;
        }
    }
}
