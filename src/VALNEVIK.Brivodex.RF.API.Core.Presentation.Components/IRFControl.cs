namespace VALNEVIK.Brivodex.RF.API.Core.Presentation.Components
{
    /// <summary>
    /// A control of the report framework, known by its id; ResourcesFactory looks up the style of
    /// every type that implements it.
    /// </summary>
    public interface IRFControl
    {
        string RFControlId { get; set; }
    }
}
