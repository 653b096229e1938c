/*
 * A styleable control shown by the size adorners. Its default style key is its own type, each
 * instance also receives a style from ResourcesFactory set as a local value, and it carries an
 * identifier for the IRFControl contract.
 */
using System.Windows;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners
{
    [RFControlStyle("Design/Styles/SizeChrome.xaml")]
    public class SizeChrome : Control, IRFControl
    {
        static SizeChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeChrome), new FrameworkPropertyMetadata(typeof(SizeChrome)));
        }

        public SizeChrome()
        {
            var style = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, style);
        }

        //IRFControl interface
        public string RFControlId { get; set; }
    }
}
