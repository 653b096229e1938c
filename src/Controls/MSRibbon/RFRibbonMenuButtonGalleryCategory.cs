using Microsoft.Windows.Controls.Ribbon;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    /// <summary>
    /// A category of RFRibbonMenuButtonGallery, holding RFRibbonMenuButtonGalleryItem entries; it
    /// lays them out and selects them as RibbonGalleryCategory does.
    /// </summary>
    public class RFRibbonMenuButtonGalleryCategory : RibbonGalleryCategory
    {
    }
}
