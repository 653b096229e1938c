/*
 * A styleable control that the resize and move adorners draw over a selected component. Its
 * default style key is its own type, each instance gets a style looked up through
 * ResourcesFactory, and it carries an identifier for the IRFControl contract.
 */
using System.Windows;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    [RFControlStyle("Design/Styles/ResizeRotateChrome.xaml")]
    public class ComponentResizeRotateChrome : Control, IRFControl
    {
        static ComponentResizeRotateChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentResizeRotateChrome), new FrameworkPropertyMetadata(typeof(ComponentResizeRotateChrome)));
        }

        public ComponentResizeRotateChrome()
        {
            // Setting the style as a local value gives it precedence over implicit and theme
            // styles for this element.
            var style = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, style);
        }

        //IRFControl interface
        public string RFControlId { get; set; }
    }
}
