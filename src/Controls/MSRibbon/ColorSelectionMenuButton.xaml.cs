/*
 * A ribbon drop-down for picking a colour. It fills its gallery with the theme and standard
 * palettes from RFColorFactory, a black automatic swatch and a transparent no-colour swatch, and
 * keeps SelectedColor, SelectedBrush and the gallery's selection in step. Choosing a swatch sets
 * the gallery's CommandParameter and SelectedColor; the SelectedColor callback then selects the
 * first item of equal colour and rebuilds SelectedBrush. The More Colors entry opens a picker
 * dialog and adds its result to a custom category of at most ten colours. The Show flags can
 * remove parts of the gallery, and Command is passed through to the gallery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Fluent;
using Microsoft.Windows.Controls.Ribbon;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Custom;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using ItemCollection = System.Windows.Controls.ItemCollection;
using KeyboardNavigation = System.Windows.Input.KeyboardNavigation;
using MenuItem = System.Windows.Controls.MenuItem;
using UserControl = System.Windows.Controls.UserControl;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    /// <summary>
    /// Interaction logic for ColorSelectionMenuButton.xaml
    /// </summary>
    public partial class ColorSelectionMenuButton
    {
        /// <summary>
        /// Output only: the SelectedColor callback writes a new SolidColorBrush of the chosen
        /// colour here, or a transparent one when the colour is null.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register(
            "SelectedBrush",
            typeof(Brush),
            typeof(ColorSelectionMenuButton),
            new UIPropertyMetadata(null)
        );

        public Brush SelectedBrush
        {
            get
            {
                return (Brush)GetValue(SelectedBrushProperty);
            }
            set
            {
                SetValue(SelectedBrushProperty, value);
            }
        }

        /// <summary>
        /// Binds two-way by default, so a binding on SelectedColor receives the user's choice
        /// without needing Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor",
            typeof(Color?),
            typeof(ColorSelectionMenuButton),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorPropertyChanged)
        );

        public Color? SelectedColor
        {
            get
            {
                return (Color?)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// Event handler that is called when SelectedColor property is changed
        /// </summary>
        private static void OnSelectedColorPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var colorSelectionMenuButton = dependencyObject as ColorSelectionMenuButton;
            if (colorSelectionMenuButton == null)
            {
                return;
            }
            // A null colour counts as transparent, which matches the no-colour swatch.
            var selectedColor = args.NewValue as Color? ?? Colors.Transparent;

            // Without the gallery there is nothing to select, and SelectedBrush is left unchanged
            // as well.
            if (colorSelectionMenuButton.colorGallery == null)
            {
                return;
            }

            var allColorItems = colorSelectionMenuButton.AllColorItems;
            if (allColorItems == null)
            {
                return;
            }
            // Only the first equal colour is taken. The palette holds some colours twice:
            // (114,114,114) sits in two theme cells, and black is both a theme colour and the
            // automatic swatch. The order of the categories therefore decides which swatch is
            // highlighted, and no match sets SelectedItem to null.
            var matchingColorItem = allColorItems.FirstOrDefault(c => ColorUtil.AreColorsEqual(c.Brush.Color, selectedColor));
            // Setting SelectedItem re-enters OnColorGallerySelectionChanged, which writes the
            // item's colour back to SelectedColor. When that colour equals the current value, the
            // property system raises no new change, so the loop stops.
            colorSelectionMenuButton.colorGallery.SelectedItem = matchingColorItem;

            colorSelectionMenuButton.SelectedBrush = new SolidColorBrush(selectedColor);
        }


        /// <summary>
        /// Gets all the <see cref="ColorItem"/> objects in the <see cref="colorGallery"/>
        /// </summary>
        private IEnumerable<ColorItem> AllColorItems
        {
            // Built once, on first read. Aggregate walks the gallery's categories right away, so
            // the set of categories is fixed at that moment. Each category's items are read lazily
            // by OfType at every enumeration, so colours inserted later into a listed category are
            // still found. A category removed from the gallery afterwards is still searched.
            get
            {
                if (_allColorItems == null)
                {
                    IEnumerable<ColorItem> aggregatedColorItems = Enumerable.Empty<ColorItem>();
                    _allColorItems = colorGallery.Items.OfType<RibbonGalleryCategory>()
                        .Aggregate(aggregatedColorItems, (current, galleryCategory) => current.Concat(galleryCategory.Items.OfType<ColorItem>()));
                }
                return _allColorItems;
            }
        }

        /// <summary>
        /// Cache behind AllColorItems; it stays null until the first read.
        /// </summary>
        private IEnumerable<ColorItem> _allColorItems;


        /// <summary>
        /// Passed on to the gallery by OnCommandPropertyChanged, so the command receives the swatch
        /// colour that OnColorGallerySelectionChanged puts in CommandParameter.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(System.Windows.Input.ICommand),
            typeof(ColorSelectionMenuButton),
            new UIPropertyMetadata(null, OnCommandPropertyChanged)
        );

        public System.Windows.Input.ICommand Command
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Event handler that is called when Command property is changed
        /// </summary>
        private static void OnCommandPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var colorSelectionMenuButton = dependencyObject as ColorSelectionMenuButton;
            if (colorSelectionMenuButton == null)
            {
                return;
            }

            // Forwarding needs the gallery; a value set before the gallery exists stays on this
            // control only.
            if (colorSelectionMenuButton.colorGallery == null)
            {
                return;
            }

            var command = args.NewValue as System.Windows.Input.ICommand;

            colorSelectionMenuButton.colorGallery.Command = command;
        }

        /// <summary>
        /// The default is true, so the callback runs only when the value changes away from true or
        /// back to it.
        /// </summary>
        public static readonly DependencyProperty ShowAutomaticColorProperty = DependencyProperty.Register(
           "ShowAutomaticColor",
           typeof(bool),
           typeof(ColorSelectionMenuButton),
           new UIPropertyMetadata(true, OnShowAutomaticColorChanged)
       );

        public bool ShowAutomaticColor
        {
            get
            {
                return (bool)GetValue(ShowAutomaticColorProperty);
            }
            set
            {
                SetValue(ShowAutomaticColorProperty, value);
            }
        }

        /// <summary>
        /// Event handler that is called when ShowAutomaticColor property is changed
        /// </summary>
        private static void OnShowAutomaticColorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var colorSelectionMenuButton = dependencyObject as ColorSelectionMenuButton;
            if (colorSelectionMenuButton == null || args.NewValue == null)
            {
                return;
            }

            bool flag;
            // The value is a boxed bool, and its text ("True" or "False") parses back to the same
            // bool; a failed parse leaves flag false.
            bool.TryParse(args.NewValue.ToString(), out flag);

            // Only false has an effect: it removes the automatic category from the gallery, and
            // nothing adds the category back when the value returns to true.
            if (!flag)
            {
                colorSelectionMenuButton.colorGallery.Items.Remove(colorSelectionMenuButton.autoColorGalleryCat);
            }
        }


        public static readonly DependencyProperty ShowNoColorProperty = DependencyProperty.Register(
           "ShowNoColor",
           typeof(bool),
           typeof(ColorSelectionMenuButton),
           new UIPropertyMetadata(true, OnShowNoColorChanged)
       );

        public bool ShowNoColor
        {
            get
            {
                return (bool)GetValue(ShowNoColorProperty);
            }
            set
            {
                SetValue(ShowNoColorProperty, value);
            }
        }

        /// <summary>
        /// Event handler that is called when ShowNoColor property is changed
        /// </summary>
        private static void OnShowNoColorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var colorSelectionMenuButton = dependencyObject as ColorSelectionMenuButton;
            if (colorSelectionMenuButton == null || args.NewValue == null)
            {
                return;
            }

            bool flag;
            bool.TryParse(args.NewValue.ToString(), out flag);

            // The same rule as ShowAutomaticColor, applied here to the transparent no-colour
            // category.
            if (!flag)
            {
                colorSelectionMenuButton.colorGallery.Items.Remove(colorSelectionMenuButton.noColorGalleryCat);
            }
        }


        public static readonly DependencyProperty ShowMoreColorMenuProperty = DependencyProperty.Register(
           "ShowMoreColorMenu",
           typeof(bool),
           typeof(ColorSelectionMenuButton),
           new UIPropertyMetadata(true, OnShowMoreColorMenuChanged)
       );

        public bool ShowMoreColorMenu
        {
            get
            {
                return (bool)GetValue(ShowMoreColorMenuProperty);
            }
            set
            {
                SetValue(ShowMoreColorMenuProperty, value);
            }
        }

        /// <summary>
        /// Event handler that is called when ShowMoreColorMenu property is changed
        /// </summary>
        private static void OnShowMoreColorMenuChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var colorSelectionMenuButton = dependencyObject as ColorSelectionMenuButton;
            if (colorSelectionMenuButton == null || args.NewValue == null)
            {
                return;
            }

            bool flag;
            bool.TryParse(args.NewValue.ToString(), out flag);

            // The same rule again, applied here to the More Colors menu entry in the gallery's
            // items.
            if (!flag)
            {
                colorSelectionMenuButton.colorGallery.Items.Remove(colorSelectionMenuButton.moreColorOptionsMenu);
            }
        }

        public ColorSelectionMenuButton()
        {
            // Loads the XAML and creates the named parts (colorGallery, the categories,
            // moreColorOptionsMenu) that the other members use.
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // In the designer the palettes and handlers are skipped, so the control shows only its
            // XAML.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // GetColorItems returns 70 new items. The Group filter splits them into 60 theme
            // colours (six rows of ten) and 10 standard colours, and both Where results are lazy
            // views over that list.
            var rfColorItems = RFColorFactory.GetColorItems();
            var themeColors = rfColorItems.Where(c => c.Group == RFColorFactory.ThColorsGroup);
            var standardColors = rfColorItems.Where(c => c.Group == RFColorFactory.StColorsGroup);
            colorGalleryCategory.ItemsSource = themeColors;
            standardGalleryCategory.ItemsSource = standardColors;

            // A one-item list: picking this swatch goes through OnColorGallerySelectionChanged
            // like any palette swatch and yields black.
            var autoColors = new List<ColorItem>
            {
                new ColorItem
                {
                    Color = Colors.Black
                }
            };
            autoColorGalleryCat.ItemsSource = autoColors;

            // The no-colour choice is a transparent swatch, which is also how a null SelectedColor
            // is shown.
            var noColors = new List<ColorItem>
            {
                new ColorItem
                {
                    Color = Colors.Transparent
                }
            };

            noColorGalleryCat.ItemsSource = noColors;

            colorGallery.SelectionChanged += OnColorGallerySelectionChanged;

            // The button's IsEnabled follows the gallery's, so anything that disables the gallery
            // also disables the whole drop-down.
            SetBinding(IsEnabledProperty, new Binding("IsEnabled") { Source = colorGallery });

            moreColorOptionsMenu.Click += OnMoreColorOptionsMenuClick;
        }

        private void OnMoreColorOptionsMenuClick(object sender, RoutedEventArgs e)
        {
            // The dialog is modal; a cancelled or closed dialog (a false or null result) changes
            // nothing.
            var window = new RFColorPickerWindow();
            var dialogResult = window.ShowDialog();
            if (dialogResult == null || dialogResult.Value == false)
            {
                return;
            }

            var color = window.SelectedColor;
            var categoryItems = customColorGalleryCategory.Items;
            customColorGalleryCategory.Header = "Custom Colors";
            // Keeps at most ten custom colours, newest first. With ten already present, the last
            // and oldest one is dropped and the new one goes to index 0, so 10 items become 9 and
            // then 10 again.
            if (categoryItems.Count >= 10)
            {
                var lastIndex = categoryItems.Count - 1;
                categoryItems.RemoveAt(lastIndex);
            }

            var colorItem = new ColorItem { Color = color };
            customColorGalleryCategory.Items.Insert(0, colorItem);
            // When this differs from the current colour, the callback selects the first swatch of
            // that colour, possibly the one just added, and updates SelectedBrush.
            SelectedColor = color;
        }

        private void OnColorGallerySelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Any other value is ignored, including null when the selection is cleared or no
            // swatch matched.
            var colorItem = e.NewValue as ColorItem;

            if (colorItem == null)
            {
                return;
            }

            // Passes the chosen colour to the gallery command as its parameter, and makes it the
            // selected colour.
            colorGallery.CommandParameter = colorItem.Color;
            SelectedColor = colorItem.Color;
        }
    }
}
