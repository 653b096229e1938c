namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A dialog window opened from the ribbon.
    /// </summary>
    public interface IRFRibbonDialogWindow
    {
        void Show();

        bool? ShowDialog();
    }
}
