/*
 * Shows a SizeChrome over an adorned design component. The chrome is added to the base class's
 * visual collection and bound to the adorned element through its DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    public class ComponentSizeAdorner : ComponentAdornerBase
    {
        private readonly SizeChrome _chrome;

        public ComponentSizeAdorner(IDesignComponent rfControl)
            : base(rfControl)
        {
            _chrome = new SizeChrome { DataContext = AdornedElement };
            Visuals.Add(_chrome);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The chrome is placed at the adorner's origin with exactly the size layout hands to
            // the adorner.
            _chrome.Arrange(new Rect(new Point(0, 0), arrangeBounds));
            return arrangeBounds;
        }
    }
}
