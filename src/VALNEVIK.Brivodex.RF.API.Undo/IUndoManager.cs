using System;
using System.Collections.Generic;

namespace VALNEVIK.Brivodex.RF.API.Undo
{
    /// <summary>
    /// Records the undo steps of the design gestures.
    /// </summary>
    public interface IUndoManager
    {
        /// <summary>
        /// Records one step that runs every action of the list.
        /// </summary>
        void CreateSimpleUndoList(UndoModes mode, List<RFUndoAction> actions);

        void CreateSimpleUndo(UndoModes mode, Action undo);

        /// <summary>
        /// Forgets every recorded step.
        /// </summary>
        void Reset();

        /// <summary>
        /// Runs the last recorded step and drops it; does nothing when there is none.
        /// </summary>
        void Undo();
    }
}
