namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// The kind of a page watermark, and what the watermark gallery asks the view to do.
    /// </summary>
    public enum RFPageWatermarkType
    {
        None,
        Text,
        Picture,
        /// <summary>A preset watermark from the gallery.</summary>
        Default,
        /// <summary>Opens the watermark dialog.</summary>
        Custom,
        /// <summary>A watermark that the user defined in the dialog.</summary>
        UserDefined,
        TextWatermark = Default
    }
}
