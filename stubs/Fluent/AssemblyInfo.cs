// Stand-in for the Fluent ribbon library: its default styles live in Themes/Generic.xaml of
// this assembly, which WPF finds through the ThemeInfo attribute below.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
