/*
 * Overlays a SizeChrome on a design host item, keeping the chrome in its own one-element visual
 * collection that backs the visual child count and lookup. The chrome receives the item as its
 * DataContext and is arranged over the full adorner bounds from the origin.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    public class SizeAdorner : Adorner
    {
        private SizeChrome chrome;
        private VisualCollection visuals;
        private RFComponentDesignHost designerItem;

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        public SizeAdorner(RFComponentDesignHost designerItem)
            : base(designerItem)
        {
            SnapsToDevicePixels = true;
            this.designerItem = designerItem;
            chrome = new SizeChrome { DataContext = designerItem };
            // Creating the collection with this adorner as parent makes the chrome a visual child
            // of the adorner, and it is the collection's only entry.
            visuals = new VisualCollection(this) { chrome };
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            chrome.Arrange(new Rect(new Point(0, 0), arrangeBounds));
            return arrangeBounds;
        }
    }
}
