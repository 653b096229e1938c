namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using global::Fluent;

    /// <summary>
    /// Gallery for text alignment
    /// </summary>
    public class RFTextAlignmentGallery : InRibbonGallery
    {
    }
}
