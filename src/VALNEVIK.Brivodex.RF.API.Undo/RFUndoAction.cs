using System;

namespace VALNEVIK.Brivodex.RF.API.Undo
{
    /// <summary>
    /// One action of an undo step.
    /// </summary>
    public class RFUndoAction
    {
        public Action Undo { get; set; }
    }
}
