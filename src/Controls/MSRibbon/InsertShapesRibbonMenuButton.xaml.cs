/*
 * A ribbon menu button whose gallery offers shapes to insert. On initialization it adds rectangle,
 * rounded rectangle and ellipse items to one category and a line item to another. Each item
 * carries a ShapeGallaryItem naming the shape and its component type, plus an icon and a key tip.
 * Command is copied straight to the gallery, and ClearSelection, required by IRFToolGalleryButton,
 * empties the gallery's selection.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Fluent;
using Microsoft.Windows.Controls.Ribbon;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;
using UserControl = System.Windows.Controls.UserControl;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    /// <summary>
    /// Interaction logic for InsertShapesRibbonMenuButton.xaml
    /// </summary>
    public partial class InsertShapesRibbonMenuButton : IRFToolGalleryButton
    {
        public InsertShapesRibbonMenuButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The command that the gallery runs with the picked ShapeGallaryItem, for example the
        /// window's InsertShapeCommand.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(System.Windows.Input.ICommand),
            typeof(InsertShapesRibbonMenuButton),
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
            // The gallery exists from InitializeComponent on, before any binding is applied.
            ((InsertShapesRibbonMenuButton)dependencyObject).gallery.Command = args.NewValue as System.Windows.Input.ICommand;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Parameter holds the ShapeGallaryItem, which receives this button as its constructor
            // argument. ShapeType and ComponentType must describe the same shape, here Rectangle
            // with RFRectangle.
            var rectangle = new RFRibbonMenuButtonGalleryItem
            {
                Parameter = new ShapeGallaryItem(this)
                {
                    ShapeType = RFShapeType.Rectangle,
                    ComponentType = typeof(RFRectangle),
                },
                Icon = GetImage(RFShapeType.Rectangle),
                KeyTip = "1"
            };
            shapesCategory.Items.Add(rectangle);

            var roundedRectangle = new RFRibbonMenuButtonGalleryItem
            {
                Parameter = new ShapeGallaryItem(this)
                {
                    ShapeType = RFShapeType.RoundedCornerRectangle,
                    ComponentType = typeof(RFRoundedCornerRectange),
                },
                Icon = GetImage(RFShapeType.RoundedCornerRectangle),
                KeyTip = "2"
            };
            shapesCategory.Items.Add(roundedRectangle);

            var ellipse = new RFRibbonMenuButtonGalleryItem
            {
                Parameter = new ShapeGallaryItem(this)
                {
                    ShapeType = RFShapeType.Ellipse,
                    ComponentType = typeof(RFEllipse),
                },
                Icon = GetImage(RFShapeType.Ellipse),
                KeyTip = "3"
            };
            shapesCategory.Items.Add(ellipse);

            // The line goes into its own category, linesCategory, apart from the closed shapes;
            // its key tip continues the numbering at 4.
            var line = new RFRibbonMenuButtonGalleryItem
            {
                Parameter = new ShapeGallaryItem(this)
                {
                    ShapeType = RFShapeType.Line,
                    ComponentType = typeof(RFLine),
                },
                Icon = GetImage(RFShapeType.Line),
                KeyTip = "4"
            };
            linesCategory.Items.Add(line);
        }

        /// <summary>
        /// Maps a shape type to an icon file name and loads it through a pack URI from the images
        /// folder of the Brivodex.RF.Resources assembly. Any shape type not listed in the switch
        /// gets null, so its item shows no icon.
        /// </summary>
        private static ImageSource GetImage(RFShapeType rFShapeType)
        {
            string image = null;
            switch (rFShapeType)
            {
                case RFShapeType.Line:
                    image = @"Hux16_LinesDiagonal.png";
                    break;
                case RFShapeType.Ellipse:
                    image = @"Hux16_ShapesCircle.png";
                    break;
                case RFShapeType.Rectangle:
                    image = @"Hux16_ShapesRectangle.png";
                    break;
                case RFShapeType.RoundedCornerRectangle:
                    image = @"Hux16_ShapesRectangleRounded.png";
                    break;
            }

            if (image != null)
            {
                // UriSource must be set between BeginInit and EndInit; the image is initialized
                // from it when EndInit is called.
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(@"pack://application:,,,/Brivodex.RF.Resources;component/images/" + image, UriKind.RelativeOrAbsolute);
                bitmap.EndInit();
                return bitmap;
            }

            return null;
        }

        /// <summary>
        /// With SelectedItem cleared, picking the same shape again counts as a new selection change
        /// rather than a repeat of the current one.
        /// </summary>
        public void ClearSelection()
        {
            if (gallery != null)
            {
                gallery.SelectedItem = null;
            }
        }
    }
}
