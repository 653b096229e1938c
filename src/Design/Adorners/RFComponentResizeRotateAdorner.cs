/*
 * Decorates a selected design component with a resize chrome and a move thumb, and records undo
 * history for moves. When a thumb drag starts, the margin of each selected framework element is
 * captured. When the drag completes, one undo action is built per element that still has a
 * captured margin, and the list goes to the workspace undo manager in designer mode. Arrangement
 * sizes both visuals to the element's actual size or, in move-box mode, puts a small thumb outside
 * the top-left corner.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Undo;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    public class RFComponentResizeRotateAdorner : ComponentAdornerBase
    {
        private readonly ComponentResizeRotateChrome _chrome;
        private readonly MoveThumb _moveThumb;
        private readonly bool _hasMoveBox;

        public RFComponentResizeRotateAdorner(IDesignComponent rfControl)
            : this(rfControl, false)
        {
        }

        /// <summary>
        /// Margins captured at drag start, keyed by element. PrepareUndoActionsInfo fills it and
        /// GenerateUndoActions empties it, so it only holds entries during a drag.
        /// </summary>
        private readonly Dictionary<FrameworkElement, Thickness> _marginListB4Chg = new Dictionary<FrameworkElement, Thickness>();

        public RFComponentResizeRotateAdorner(IDesignComponent rfControl, bool useMoveBox)
            : base(rfControl)
        {
            // Without a move box the rotating chrome is used; with one, its no-rotate subclass is
            // used.
            _chrome = !useMoveBox ? new ComponentResizeRotateChrome { DataContext = AdornedElement } : new ComponentResizeNoRotateChrome { DataContext = AdornedElement };
            Visuals.Add(_chrome);

            // MoveBoxThumb is assigned to a MoveThumb field, so the drag handlers attached below
            // serve both kinds of thumb.
            _moveThumb = useMoveBox ? new MoveBoxThumb(AdornedElement) : new MoveThumb(AdornedElement);
            _hasMoveBox = useMoveBox;
            // The thumb is added after the chrome, so it sits above the chrome in the visual
            // order.
            Visuals.Add(_moveThumb);
            _moveThumb.DragStarted += OnMoveThumbDragStarted;
            _moveThumb.DragCompleted += OnMoveThumbDragCompleted;
        }

        void OnMoveThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            PrepareUndoActionsInfo();
        }

        void OnMoveThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            GenerateUndoActions();
        }

        private void PrepareUndoActionsInfo()
        {
            _marginListB4Chg.Clear();
            foreach (var component in ParentCanvas.SelectionService.SelectedComponents())
            {
                var fe = component as FrameworkElement;
                if (fe != null)
                {
                    // Dictionary.Add throws if the same element is listed twice in the selection.
                    // The Clear above makes every drag start from an empty map.
                    _marginListB4Chg.Add(fe, fe.Margin);
                }
            }
        }

        private void GenerateUndoActions()
        {
            var simpleUndoList = new List<RFUndoAction>();
            foreach (var component in ParentCanvas.SelectionService.SelectedComponents())
            {
                var fe = component as FrameworkElement;
                // Elements that joined the selection after the drag started have no captured
                // margin and get no undo action.
                if (fe != null && _marginListB4Chg.ContainsKey(fe))
                {
                    var orgMargin = _marginListB4Chg[fe];
                    // Each action captures its own element and margin, because both variables are
                    // declared inside the loop body. For example, an element moved from margin
                    // 10,10 to 40,25 gets an action that sets it back to 10,10. Only Undo is set.
                    RFUndoAction action = new RFUndoAction
                    {
                        Undo = () => { fe.Margin = orgMargin; },

                    };
                    simpleUndoList.Add(action);
                }
            }
            _marginListB4Chg.Clear();
            // The list is handed over even when it is empty, for example when no selected
            // component was a FrameworkElement.
            ParentCanvas.SelectionService.WorkSpaceViewModel.UndoMgr.CreateSimpleUndoList(UndoModes.Designer, simpleUndoList);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Sizes come from the adorned element's actual size, not from arrangeBounds, though
            // arrangeBounds is still what gets returned.
            var adornedElementWidth = AdornedFrameworkElement.ActualWidth;
            var adornedElementHight = AdornedFrameworkElement.ActualHeight;

            _chrome.Arrange(new Rect(0, 0, adornedElementWidth, adornedElementHight));
            _chrome.Width = adornedElementWidth;
            _chrome.Height = adornedElementHight;

            if (_hasMoveBox)
            {
                // In move-box mode a 20 by 20 thumb spans from -20,-20 to 0,0, just outside the
                // element's top-left corner.
                _moveThumb.Arrange(new Rect(-20, -20, 20, 20));
                _moveThumb.Height = 20;
                _moveThumb.Width = 20;
            }
            else
            {
                // Otherwise the thumb covers the whole element area, the same rectangle as the
                // chrome.
                _moveThumb.Arrange(new Rect(0, 0, adornedElementWidth, adornedElementHight));
                _moveThumb.Height = adornedElementHight;
                _moveThumb.Width = adornedElementWidth;
            }

            return arrangeBounds;
        }
    }
}
