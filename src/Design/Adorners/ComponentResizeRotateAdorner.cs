/*
 * Places a ComponentResizeRotateChrome over a design host item as the adorner's only visual child,
 * binding the chrome to the item through its DataContext. The visual collection alone backs
 * VisualChildrenCount and GetVisualChild, and arrangement stretches the chrome over the whole
 * adorner bounds.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Undo;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    public class ComponentResizeRotateAdorner : Adorner
    {
        private VisualCollection visuals;
        private ComponentResizeRotateChrome chrome;

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        public ComponentResizeRotateAdorner(RFComponentDesignHost designerItem)
            : base(designerItem)
        {
            // With NaN (auto) width or height, chrome stays null and the adorner has no child.
            visuals = new VisualCollection(this);
            if ((!double.IsNaN(designerItem.Width)) && (!double.IsNaN(designerItem.Height)))
            {
                SnapsToDevicePixels = true;
                chrome = new ComponentResizeRotateChrome { DataContext = designerItem };
                visuals.Add(chrome);
            }
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The chrome, when present, fills the full adorner bounds. The bounds are returned
            // unchanged either way, so layout completes with or without a child.
            if (chrome != null) chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            // Valid indices are those below VisualChildrenCount, which is 0 or 1 here.
            return visuals[index];
        }
    }
}
