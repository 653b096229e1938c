namespace VALNEVIK.Brivodex.RF.API.FormTemplates.Views
{
    /// <summary>
    /// A form control that snaps to the form's grid when it is moved or resized.
    /// </summary>
    public interface ISnapableControl
    {
        bool SnapToFormGrid { get; set; }

        double SnappingGridSizeInPx { get; set; }
    }
}
