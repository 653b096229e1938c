namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A tool item that stays checked while its tool is armed.
    /// </summary>
    public interface IRFTwoStateToolItem : IRFToolItem
    {
        bool IsChecked { get; set; }
    }
}
