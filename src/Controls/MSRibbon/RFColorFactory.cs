/*
 * Supplies the ribbon colour palette: a fixed table of 70 opaque colours, built once in the static
 * constructor. GetColorItems hands the colours out as ColorItem models, and GetColorMenuItems as
 * ready-made ColorGalleryItem swatches with grid positions. Both walk the table the same way,
 * seven rows of ten columns, so they yield the same colours in the same order. Rows 0 to 5 are
 * tagged with the theme group and row 6 with the standard group.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class RFColorFactory
    {
        /// <summary>
        /// These texts are both the Group values given to items and the keys
        /// ColorSelectionMenuButton filters on, so changing one changes both.
        /// </summary>
        public const string ThColorsGroup = "Theme Colors";
        public const string StColorsGroup = "Standard Colors";

        /// <summary>
        /// Indexed [column, row]: each of the ten inner blocks is one palette column of seven
        /// colours, and the last entry of each block is that column's standard colour in row 6. For
        /// example, [3, 0] is (26,62,114) and [0, 6] is (178,14,18).
        /// </summary>
        private static readonly Color[,] _colorMatrix;

        static RFColorFactory()
        {
            _colorMatrix = new Color[,]
            {
                {
                    ToColor(255, 255, 255),
                    ToColor(210, 210, 210),
                    ToColor(186, 186, 186),
                    ToColor(154, 154, 154),
                    ToColor(130, 130, 130),
                    ToColor(114, 114, 114),
                    ToColor(178, 14, 18)
                },
                {
                    ToColor(0, 0, 0),
                    ToColor(114, 114, 114),
                    ToColor(106, 106, 106),
                    ToColor(78, 78, 78),
                    ToColor(54, 54, 54),
                    ToColor(30, 30, 30),
                    ToColor(234, 22, 30)
                },
                {
                    ToColor(246, 234, 210),
                    ToColor(182, 174, 166),
                    ToColor(154, 150, 142),
                    ToColor(114, 110, 106),
                    ToColor(78, 74, 70),
                    ToColor(54, 50, 50),
                    ToColor(254, 186, 10)
                },
                {
                    ToColor(26, 62, 114),
                    ToColor(194, 206, 218),
                    ToColor(134, 154, 182),
                    ToColor(78, 106, 150),
                    ToColor(18, 46, 82),
                    ToColor(10, 30, 54),
                    ToColor(255, 255, 0)
                },
                {
                    ToColor(82, 122, 174),
                    ToColor(210, 222, 243),
                    ToColor(166, 186, 214),
                    ToColor(122, 154, 194),
                    ToColor(58, 86, 126),
                    ToColor(38, 54, 78),
                    ToColor(150, 214, 66)
                },
                {
                    ToColor(186, 70, 66),
                    ToColor(238, 206, 206),
                    ToColor(218, 158, 158),
                    ToColor(202, 114, 110),
                    ToColor(134, 50, 46),
                    ToColor(86, 34, 30),
                    ToColor(26, 170, 66)
                },
                {
                    ToColor(150, 182, 86),
                    ToColor(226, 238, 210),
                    ToColor(202, 218, 170),
                    ToColor(174, 198, 126),
                    ToColor(106, 130, 62),
                    ToColor(66, 82, 38),
                    ToColor(2, 178, 238)
                },
                {
                    ToColor(128, 102, 160),
                    ToColor(223, 216, 231),
                    ToColor(191, 178, 207),
                    ToColor(159, 140, 183),
                    ToColor(96, 76, 120),
                    ToColor(64, 51, 80),
                    ToColor(0, 114, 188)
                },
                {
                    ToColor(75, 172, 198),
                    ToColor(210, 234, 240),
                    ToColor(165, 213, 226),
                    ToColor(120, 192, 212),
                    ToColor(56, 129, 148),
                    ToColor(37, 86, 99),
                    ToColor(47, 54, 153)
                },
                {
                    ToColor(245, 157, 86),
                    ToColor(252, 230, 212),
                    ToColor(250, 206, 170),
                    ToColor(247, 181, 128),
                    ToColor(183, 117, 64),
                    ToColor(122, 78, 43),
                    ToColor(111, 49, 152)
                }
            };
        }

        private static Color ToColor(int red, int green, int blue)
        {
            // Alpha is always 255, so every colour is opaque. Each channel must lie in 0 to 255,
            // because the byte cast is not a range check.
            return Color.FromArgb(255, (byte)red, (byte)green, (byte)blue);
        }

        /// <summary>
        /// Each call builds new elements; a WPF element can have only one parent, so a returned
        /// list cannot be shared between two hosts.
        /// </summary>
        public static List<ColorGalleryItem> GetColorMenuItems()
        {
            var colorGalleryItems = new List<ColorGalleryItem>();
            // Swatches are 12 by 12 device-independent units.
            const int width = 12;

            for (var r = 0; r < 7; r++)
            {
                for (var c = 0; c < 10; c++)
                {
                    var border = new Border
                    {
                        Width = width,
                        Height = width,
                        SnapsToDevicePixels = true
                    };

                    if (r > 0 && r < 6)
                    {
                        border.Margin = new Thickness(0.0);
                    }
                    else
                    {
                        border.Margin = new Thickness();
                    }

                    // Each swatch gets its own brush built from the table colour, which
                    // ColorGalleryItem.ToString later reports.
                    border.Background = new SolidColorBrush(_colorMatrix[c, r]);
                    border.BorderBrush = Brushes.LightGray;
                    border.BorderThickness = new Thickness(0.6);
                    border.SnapsToDevicePixels = true;

                    // Rows 0 to 5 become theme swatches and row 6 becomes the standard row.
                    // Grid.Row and Grid.Column repeat r and c, so a Grid panel lays the items out
                    // as the 10-by-7 table; for example, r = 6, c = 2 gives the standard swatch
                    // (254,186,10) in the bottom row, third column.
                    if (r < 6)
                    {
                        var colorGalleryItem = new ColorGalleryItem
                        {
                            Content = border,
                            Group = ThColorsGroup
                        };
                        colorGalleryItem.SetValue(Grid.ColumnProperty, c);
                        colorGalleryItem.SetValue(Grid.RowProperty, r);
                        colorGalleryItems.Add(colorGalleryItem);
                    }
                    else
                    {
                        var colorGalleryItem = new ColorGalleryItem
                        {
                            Content = border,
                            Group = StColorsGroup
                        };
                        colorGalleryItem.SetValue(Grid.ColumnProperty, c);
                        colorGalleryItem.SetValue(Grid.RowProperty, r);
                        colorGalleryItems.Add(colorGalleryItem);
                    }
                }
            }
            return colorGalleryItems;
        }

        /// <summary>
        /// Returns 70 new ColorItems in row order, so index r*10 + c holds _colorMatrix[c, r]; for
        /// example, index 60 is the first standard colour (178,14,18).
        /// </summary>
        public static List<ColorItem> GetColorItems()
        {
            var colorGalleryItems = new List<ColorItem>();

            for (var r = 0; r < 7; r++)
            {
                for (var c = 0; c < 10; c++)
                {

                    var colorItem = new ColorItem()
                    {
                        Color = _colorMatrix[c, r],
                        Group = r < 6 ? ThColorsGroup : StColorsGroup,
                    };

                    colorGalleryItems.Add(colorItem);
                }
            }
            return colorGalleryItems;
        }
    }
}
