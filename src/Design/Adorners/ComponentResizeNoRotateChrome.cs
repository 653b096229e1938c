/*
 * Defines a variant of the resize chrome that differs from its base only in its default style key,
 * and both classes name the same XAML file in their style attribute. The base constructor runs
 * first and sets StyleProperty. This constructor then sets it again from its own lookup, and that
 * value is the one that stays.
 */
using System.Windows;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    [RFControlStyle("Design/Styles/ResizeRotateChrome.xaml")]
    public class ComponentResizeNoRotateChrome : ComponentResizeRotateChrome
    {
        static ComponentResizeNoRotateChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComponentResizeNoRotateChrome), new FrameworkPropertyMetadata(typeof(ComponentResizeNoRotateChrome)));
        }

        public ComponentResizeNoRotateChrome()
        {
            // The style is fetched again for this instance and applied as a local value, which
            // outranks implicit and theme styles.
            var style = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, style);
        }
    }
}
