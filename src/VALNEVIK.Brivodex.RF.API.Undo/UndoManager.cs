/*
 * Keeps undo steps on a last-in, first-out stack: each step pairs its UndoModes value with one
 * Action, Undo pops and runs the newest, and Reset empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Brivodex.RF.API.Undo
{
    /// <summary>
    /// Keeps the recorded undo steps in the order they were made.
    /// </summary>
    public class UndoManager : IUndoManager
    {
        private readonly Stack<KeyValuePair<UndoModes, Action>> steps = new Stack<KeyValuePair<UndoModes, Action>>();

        public void CreateSimpleUndoList(UndoModes mode, List<RFUndoAction> actions)
        {
            // Null entries and entries with no Undo delegate are dropped; if none remain, nothing
            // is pushed.
            var undoActions = actions.Where(a => a != null && a.Undo != null).Select(a => a.Undo).ToList();
            if (undoActions.Count > 0)
            {
                // The step runs its actions in list order, e.g. [a, b] runs a, then b.
                steps.Push(new KeyValuePair<UndoModes, Action>(mode, () => undoActions.ForEach(undo => undo())));
            }
        }

        public void CreateSimpleUndo(UndoModes mode, Action undo)
        {
            if (undo != null)
            {
                steps.Push(new KeyValuePair<UndoModes, Action>(mode, undo));
            }
        }

        public void Reset()
        {
            steps.Clear();
        }

        public void Undo()
        {
            if (steps.Count > 0)
            {
                // The step is popped before it runs, so one that throws is still removed.
                steps.Pop().Value();
            }
        }
    }
}
