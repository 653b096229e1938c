namespace VALNEVIK.Brivodex.RF.API.Core.Views
{
    /// <summary>
    /// On which printed pages a form control appears. The shapes and the text and image controls
    /// name the same options differently: EveryPage is OnAllPages and FirstPage is OnFirstPageOnly.
    /// </summary>
    public enum FormControlPrintOption
    {
        None,
        OnAllPages,
        OnFirstPageOnly,
        Exclude,
        LastPage,
        EveryPage = OnAllPages,
        FirstPage = OnFirstPageOnly
    }
}
