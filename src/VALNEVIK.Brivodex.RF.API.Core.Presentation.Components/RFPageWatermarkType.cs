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
        /// <summary>A gallery item that carries a watermark of its own.</summary>
        Custom,
        /// <summary>Opens the watermark dialog, where the user defines the watermark.</summary>
        UserDefined,
        TextWatermark = Default
    }
}
