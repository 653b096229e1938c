// Stand-in for the Fluent ribbon library: ScreenTip is a tooltip showing a bold title above a
// text. Its template is in Themes/Generic.xaml.
namespace Fluent
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Tooltip with a title and a text.
    /// </summary>
    public class ScreenTip : ToolTip
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(string),
            typeof(ScreenTip),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(ScreenTip),
            new FrameworkPropertyMetadata(null));

        static ScreenTip()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenTip), new FrameworkPropertyMetadata(typeof(ScreenTip)));
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
