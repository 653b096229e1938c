/*
 * Base for adorners drawn over a design component: the component is adorned as a UIElement, and
 * the visuals a subclass adds to Visuals are what WPF renders, through VisualChildrenCount and
 * GetVisualChild.
 */
#region

using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

#endregion

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
    {
    public class ComponentAdornerBase : Adorner
        {
        private RFDesignerCanvas _ParentCanvas;

        public ComponentAdornerBase(VALNEVIK.Brivodex.RF.API.Core.Presentation.Components.IDesignComponent component)
            : base(component as UIElement)
            {
            SnapsToDevicePixels = true;
            Visuals = new VisualCollection(this);
            }

        protected FrameworkElement AdornedFrameworkElement
            {
            get { return AdornedElement as FrameworkElement; }
            }

        protected RFDesignerCanvas ParentCanvas
            {
            // Found from the adorned element's visual parent on first use and then kept. A parent
            // that is not an RFDesignerCanvas gives null, and the lookup runs again on the next
            // access.
            get { return _ParentCanvas ?? (_ParentCanvas = VisualTreeHelper.GetParent(AdornedElement) as RFDesignerCanvas); }
            }
        protected VisualCollection Visuals
            {
            get;
            private set;
            }

        protected override int VisualChildrenCount
            {
            get
                {
                return Visuals.Count;
                }
            }

        protected override Visual GetVisualChild(int index)
            {
            return Visuals[index];
            }
        }
    }
