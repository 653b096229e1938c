// Stand-in for the Fluent ribbon library: ColorGallery shows colour swatches in three blocks:
// the theme colours, five shades of each theme colour (ThemeGradients) and the standard
// colours. Clicking a swatch sets SelectedColor and raises SelectedColorChanged, also when the
// same colour is clicked again. The template is in Themes/Generic.xaml.
namespace Fluent
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Gallery of colours.
    /// </summary>
    public class ColorGallery : Control
    {
        /// <summary>
        /// The ten standard theme colours: light and dark background, light and dark text, six
        /// accents.
        /// </summary>
        private static readonly ReadOnlyCollection<Color> StandardThemeColorSet = FromRgb(
            0xFFFFFF, 0x000000, 0xE7E6E6, 0x44546A, 0x4472C4, 0xED7D31, 0xA5A5A5, 0xFFC000, 0x5B9BD5, 0x70AD47);

        /// <summary>
        /// The ten standard colours, from dark red to purple.
        /// </summary>
        private static readonly ReadOnlyCollection<Color> StandardColorSet = FromRgb(
            0xC00000, 0xFF0000, 0xFFC000, 0xFFFF00, 0x92D050, 0x00B050, 0x00B0F0, 0x0070C0, 0x002060, 0x7030A0);

        private static readonly ReadOnlyCollection<Color> StandardGradientSet = GetGradients(StandardThemeColorSet);

        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor",
            typeof(Color?),
            typeof(ColorGallery),
            new FrameworkPropertyMetadata(null, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(ColorGallery));

        static ColorGallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorGallery), new FrameworkPropertyMetadata(typeof(ColorGallery)));
            EventManager.RegisterClassHandler(typeof(ColorGallery), ButtonBase.ClickEvent, new RoutedEventHandler(OnSwatchClick));
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public IEnumerable<Color> StandardThemeColors
        {
            get { return StandardThemeColorSet; }
        }

        /// <summary>
        /// Five shades of each standard theme colour, shade by shade (see GetGradients).
        /// </summary>
        public IEnumerable<Color> StandardGradients
        {
            get { return StandardGradientSet; }
        }

        public IEnumerable<Color> StandardColors
        {
            get { return StandardColorSet; }
        }

        /// <summary>
        /// Theme colours shown in the gallery: the standard theme colours.
        /// </summary>
        public IEnumerable<Color> ThemeColors
        {
            get { return StandardThemeColorSet; }
        }

        /// <summary>
        /// Five shades of each theme colour, shade by shade (see GetGradients).
        /// </summary>
        public IEnumerable<Color> ThemeGradients
        {
            get { return StandardGradientSet; }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gallery = (ColorGallery)d;
            gallery.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, gallery));
        }

        /// <summary>
        /// A swatch is a button whose DataContext is its colour. Picking the colour already
        /// selected raises SelectedColorChanged again, so the pick can be applied once more.
        /// </summary>
        private static void OnSwatchClick(object sender, RoutedEventArgs e)
        {
            var gallery = (ColorGallery)sender;
            var swatch = e.OriginalSource as FrameworkElement;
            if (swatch == null || !(swatch.DataContext is Color))
            {
                return;
            }

            e.Handled = true;
            var color = (Color)swatch.DataContext;
            if (gallery.SelectedColor == color)
            {
                gallery.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, gallery));
            }
            else
            {
                gallery.SelectedColor = color;
            }
        }

        private static ReadOnlyCollection<Color> FromRgb(params int[] values)
        {
            return values
                .Select(rgb => Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb))
                .ToList()
                .AsReadOnly();
        }

        /// <summary>
        /// Five shades of each colour, listed shade by shade: the first shade of every colour,
        /// then the second, and so on, which is the order of a grid with one column per colour.
        /// A mid colour gets 80 %, 60 % and 40 % lighter, then 25 % and 50 % darker; a near-white
        /// colour gets 5 % to 50 % darker and a near-black one 50 % to 5 % lighter, since it
        /// cannot go further the other way.
        /// </summary>
        private static ReadOnlyCollection<Color> GetGradients(IList<Color> colors)
        {
            var gradients = new List<Color>();
            for (int shade = 0; shade < 5; shade++)
            {
                foreach (var color in colors)
                {
                    gradients.Add(GetShade(color, shade));
                }
            }

            return gradients.AsReadOnly();
        }

        private static Color GetShade(Color color, int shade)
        {
            double luminance = ((0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B)) / 255;
            if (luminance > 0.95)
            {
                return Darker(color, new[] { 0.05, 0.15, 0.25, 0.35, 0.5 }[shade]);
            }

            if (luminance < 0.05)
            {
                return Lighter(color, new[] { 0.5, 0.35, 0.25, 0.15, 0.05 }[shade]);
            }

            return shade < 3
                ? Lighter(color, new[] { 0.8, 0.6, 0.4 }[shade])
                : Darker(color, new[] { 0.25, 0.5 }[shade - 3]);
        }

        private static Color Lighter(Color color, double amount)
        {
            return Color.FromRgb(
                (byte)Math.Round(color.R + ((255 - color.R) * amount)),
                (byte)Math.Round(color.G + ((255 - color.G) * amount)),
                (byte)Math.Round(color.B + ((255 - color.B) * amount)));
        }

        private static Color Darker(Color color, double amount)
        {
            return Color.FromRgb(
                (byte)Math.Round(color.R * (1 - amount)),
                (byte)Math.Round(color.G * (1 - amount)),
                (byte)Math.Round(color.B * (1 - amount)));
        }
    }
}
