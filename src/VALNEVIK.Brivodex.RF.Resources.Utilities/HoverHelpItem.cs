namespace VALNEVIK.Brivodex.RF.Resources.Utilities
{
    /// <summary>
    /// The hover help of one ribbon item: the title and the text of its tooltip.
    /// </summary>
    public class HoverHelpItem
    {
        public string Title { get; set; }

        public string Tooltip { get; set; }
    }
}
