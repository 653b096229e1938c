using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Components.Layout
{
    /// <summary>
    /// Templated surface under a view. The view's style gives it the template holding the page
    /// parts, its Padding insets them and its OnRender paints the page. Being an IRFControl lets
    /// ResourcesFactory register the view's style; being an IRFView lets the workspace hold it.
    /// </summary>
    public abstract class RFSurfaceGrid : Control, IRFView, IRFControl
    {
        /// <summary>
        /// Releases what the surface holds; the view supplies it, so a call through IRFView
        /// reaches the view's own clean-up.
        /// </summary>
        public abstract void CleanObjects();

        public abstract string RFControlId { get; set; }

        /// <summary>
        /// Whether the surface may be zoomed by its host. A plain surface may not; a view that
        /// scales says so by overriding this.
        /// </summary>
        public virtual bool CanZoom
        {
            get { return false; }
        }
    }
}
