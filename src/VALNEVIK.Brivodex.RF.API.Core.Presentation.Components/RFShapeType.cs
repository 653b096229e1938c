namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// The shapes that the insert-shape tools offer.
    /// </summary>
    public enum RFShapeType
    {
        Rectangle,
        RoundedCornerRectangle,
        Ellipse,
        Line
    }
}
