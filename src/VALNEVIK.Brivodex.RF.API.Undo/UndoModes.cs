namespace VALNEVIK.Brivodex.RF.API.Undo
{
    /// <summary>
    /// The kind of change an undo step reverts.
    /// </summary>
    public enum UndoModes
    {
        Designer,
        FormDesigner,
        Delete,
        Insert
    }
}
