/*
 * Ribbon controls for inserting items into a design: a tool button that carries a component type,
 * a shapes gallery and a watermark gallery. Shape items record the type of component to create and
 * hold a weak reference back to their gallery, so using a tool can clear the gallery's selection.
 * The watermark gallery offers four preset text watermarks, plus custom and remove menu entries
 * that run the gallery's own Command with a WatermarkGallaryItem as parameter. Both galleries
 * group items by the Group property of RibbonGallaryItem, and their filter titles select those
 * groups.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs;
using VALNEVIK.Brivodex.RF.Resources;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    /// <summary>
    /// Ribbon button for inserting a component; the command handler reads ComponentType and
    /// Component from the button it receives.
    /// </summary>
    public class RFToolButton : Fluent.Button, IRFToolItem
    {
        public RFToolButton()
        {
            // The command receives the button itself, giving the handler its ComponentType and
            // Component.
            CommandParameter = this;
        }

        public Type ComponentType
        {
            get { return (Type)GetValue(ComponentTypeProperty); }
            set { SetValue(ComponentTypeProperty, value); }
        }
        /// <summary>
        /// Registered as a dependency property with a null default, so XAML and styles can set the
        /// type to create.
        /// </summary>
        public static readonly DependencyProperty ComponentTypeProperty =
            DependencyProperty.Register("ComponentType", typeof(Type),
                typeof(RFToolButton), new UIPropertyMetadata(null));

        public void ToolUsed()
        {
        }

        public IDesignComponent Component { get; set; }
    }

    public class RFRibbonDatePicker : RFDatePicker { }

    public class RFRibbonStackPanel : StackPanel { }

    public class RFRibbonDropdownList:ComboBox
    {
        public RFRibbonDropdownList()
        {
            // Users can only pick listed entries; typed free text is not accepted.
            IsEditable = false;
        }
    }

    /// <summary>
    /// Shape and line tools shown as a grouped gallery; the whole gallery is built in the
    /// constructor.
    /// </summary>
    public class RFShapesDropDownGalleryButton:RFDropDownGalleryButton, IRFToolGalleryButton
    {
        private const string SHAPES_GROUP = "Shapes";
        private const string LINES_GROUP = "Lines";

        public RFShapesDropDownGalleryButton()
        {
            PrepareGallery();
        }

        private void PrepareGallery()
        {
            // Each filter's Groups string must match the Group values set on items, because
            // GroupBy "Group" groups by that property. The "All" filter lists both group names
            // separated by a comma.
            Gallery.Filters.Add(new Fluent.GalleryGroupFilter { Groups = SHAPES_GROUP + "," + LINES_GROUP, Title = "All" });
            Gallery.Filters.Add(new Fluent.GalleryGroupFilter { Groups = SHAPES_GROUP, Title = SHAPES_GROUP });
            Gallery.Filters.Add(new Fluent.GalleryGroupFilter { Groups = LINES_GROUP, Title = LINES_GROUP });

            Gallery.GroupBy = "Group";

            var items = GetShapeItems();
            Gallery.ItemTemplate = GetItemTemplate();
            new RibbonGalleryItemCollectionView(items);
            Gallery.ItemsSource = items;
        }

        /// <summary>
        /// Each item gets this button as its parent, so its ToolUsed can later clear this gallery's
        /// selection. KeyTips run "1" to "4" in list order.
        /// </summary>
        private ObservableCollection<ShapeGallaryItem> GetShapeItems()
        {
            return new ObservableCollection<ShapeGallaryItem>
                {
                    new ShapeGallaryItem(this)
                    {
                        Group = SHAPES_GROUP,
                        ShapeType = RFShapeType.Rectangle,
                        ComponentType = typeof (RFRectangle),
                        Icon = GetImage(RFShapeType.Rectangle),
                        KeyTip = "1"
                    },
                    new ShapeGallaryItem(this)
                    {
                        Group = SHAPES_GROUP,
                        ShapeType = RFShapeType.RoundedCornerRectangle,
                        ComponentType = typeof (RFRoundedCornerRectange),
                        Icon = GetImage(RFShapeType.RoundedCornerRectangle),
                        KeyTip = "2"
                    },
                    new ShapeGallaryItem(this)
                    {
                        Group = SHAPES_GROUP,
                        ShapeType = RFShapeType.Ellipse,
                        ComponentType = typeof (RFEllipse),
                        Icon = GetImage(RFShapeType.Ellipse),
                        KeyTip = "3"
                    },
                    new ShapeGallaryItem(this)
                    {
                        Group = LINES_GROUP,
                        ShapeType = RFShapeType.Line,
                        ComponentType = typeof (RFLine),
                        Icon = GetImage(RFShapeType.Line),
                        KeyTip = "4"
                    },
                };
        }

        /// <summary>
        /// Builds a new 16x16 Image per call. Types without a case leave Source unset and return an
        /// empty image. The pack URI points at the images folder of the Brivodex.RF.Resources
        /// assembly.
        /// </summary>
        private static Image GetImage(RFShapeType rFShapeType)
        {
            var img = new Image { Width = 16, Height = 16 };
            string imageFileName = null;
            switch (rFShapeType)
            {
                case RFShapeType.Line:
                    imageFileName = "Hux16_LinesDiagonal.png";
                    break;
                case RFShapeType.Ellipse:
                    imageFileName = "Hux16_ShapesCircle.png";
                    break;
                case RFShapeType.Rectangle:
                    imageFileName = "Hux16_ShapesRectangle.png";
                    break;
                case RFShapeType.RoundedCornerRectangle:
                    imageFileName = "Hux16_ShapesRectangleRounded.png";
                    break;
            }

            if (imageFileName != null)
            {
                var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/images/" + imageFileName,
                                           UriKind.RelativeOrAbsolute);
                bitmap.EndInit();
                img.Source = bitmap;
            }
            return img;
        }

        /// <summary>
        /// Each item is shown through a ContentPresenter bound to its Icon, so the item's Image
        /// element itself becomes the displayed content. A WPF element can have only one visual
        /// parent, which is why every item needs its own Image.
        /// </summary>
        private static DataTemplate GetItemTemplate()
        {
            var itemTemplate = new DataTemplate();

            var imageFactory = new FrameworkElementFactory(typeof(ContentPresenter));
            imageFactory.SetBinding(ContentPresenter.ContentProperty, new Binding("Icon"));

            itemTemplate.VisualTree = imageFactory;
            return itemTemplate;
        }

        /// <summary>
        /// Called from ShapeGallaryItem.ToolUsed so the chosen shape does not stay highlighted
        /// after use.
        /// </summary>
        public void ClearSelection()
        {
            Gallery.SelectedItem = null;
        }
    }

    /// <summary>
    /// Gallery entry for one shape tool. ComponentType names the component to create, and the weak
    /// parent reference does not keep the gallery button alive.
    /// </summary>
    public class ShapeGallaryItem : RibbonGallaryItem, IRFToolItem
    {
        private string _keyTip;
        private readonly WeakReference _parent;
        public RFShapeType ShapeType { get; set; }

        public Image Icon { get; set; }

        /// <summary>
        /// A null value is stored but leaves any earlier KeysProperty value in place; only non-null
        /// values update the Fluent key tip.
        /// </summary>
        public string KeyTip
        {
            get { return _keyTip; }
            set
            {
                _keyTip = value;
                if (_keyTip != null)
                {
                    SetValue(Fluent.KeyTip.KeysProperty, _keyTip);
                }
            }
        }

        public ShapeGallaryItem(object dropDownButton)
        {
            _parent = new WeakReference(dropDownButton);
        }

        public void ToolUsed()
        {
            // Target is read once and cast with as, so a parent collected after the IsAlive check,
            // or one that is not an IRFToolGalleryButton, results in no call.
            if (_parent != null && _parent.IsAlive)
            {
                var galleryButton = (_parent.Target as IRFToolGalleryButton);
                if (galleryButton != null) galleryButton.ClearSelection();
            }
        }

        public IDesignComponent Component { get; set; }

        public Type ComponentType { get; set; }
    }

    /// <summary>
    /// Watermark gallery with two groups of preset text watermarks, followed by menu entries for a
    /// custom watermark and for removing the watermark.
    /// </summary>
    public class RFWatermarkDropDownButtonGallery:RFDropDownGalleryButton
    {
        private const string ConfidentialGroupName = "Confidential";
        private const string DisclaimersGroupName = "Disclaimers";

        public RFWatermarkDropDownButtonGallery()
        {
            PrepareGallery();
        }

        private void PrepareGallery()
        {
            Gallery.Filters.Add(new Fluent.GalleryGroupFilter { Groups = ConfidentialGroupName + "," + DisclaimersGroupName, Title = "All" });
            Gallery.Filters.Add(new Fluent.GalleryGroupFilter { Groups = ConfidentialGroupName, Title = ConfidentialGroupName });
            Gallery.Filters.Add(new Fluent.GalleryGroupFilter { Groups = DisclaimersGroupName, Title = DisclaimersGroupName });

            Gallery.GroupBy = "Group";

            var items = GetPresetTextWatermarkItems();
            Gallery.ItemTemplate = GetItemTemplate();
            // Unlike the shapes gallery, ItemsSource here is the RibbonGalleryItemCollectionView
            // wrapping the items rather than the collection itself.
            var itemsView = new RibbonGalleryItemCollectionView(items);
            Gallery.ItemsSource = itemsView;

            //Add watermark button
            var customWatermarkMenu = new Fluent.MenuItem
            {
                Header = "Custom Watermark",
                Icon = GetCustomWatermarkImageSource(),
                CommandParameter = new WatermarkGallaryItem { WatermarkType = RFPageWatermarkType.UserDefined }
            };
            customWatermarkMenu.SetValue(Fluent.KeyTip.KeysProperty, "C");
            // Binding to this gallery's Command means the entry follows whatever command is
            // assigned to the gallery later.
            customWatermarkMenu.SetBinding(MenuItem.CommandProperty, new Binding("Command") { Source = this });
            // Added to the dropdown's own Items, so the entry appears alongside the gallery rather
            // than inside it.
            base.Items.Add(customWatermarkMenu);

            //Remove watermark button
            var removeWatermarkMenu = new Fluent.MenuItem
            {
                Header = "Remove Watermark",
                Icon = GetRemoveWatermarkImageSource(),
                CommandParameter = new WatermarkGallaryItem { WatermarkType = RFPageWatermarkType.None }
            };
            removeWatermarkMenu.SetValue(Fluent.KeyTip.KeysProperty, "R");
            removeWatermarkMenu.SetBinding(MenuItem.CommandProperty, new Binding("Command") { Source = this });
            // Besides running the command with type None, clearing SelectedItem leaves no preset
            // highlighted.
            removeWatermarkMenu.Click += OnRemoveWatermarkMenuClick;
            base.Items.Add(removeWatermarkMenu);
        }

        void OnRemoveWatermarkMenuClick(object sender, RoutedEventArgs e)
        {
            SelectedItem = null;
        }

        /// <summary>
        /// Same ContentPresenter-on-Icon template as the shapes gallery, with a 5-unit margin
        /// around each 80x110 preview.
        /// </summary>
        private static DataTemplate GetItemTemplate()
        {
            var itemTemplate = new DataTemplate();

            var imageFactory = new FrameworkElementFactory(typeof(ContentPresenter));
            imageFactory.SetBinding(ContentPresenter.ContentProperty, new Binding("Icon"));
            imageFactory.SetValue(MarginProperty, new Thickness(5));

            itemTemplate.VisualTree = imageFactory;
            return itemTemplate;
        }

        /// <summary>
        /// Four presets: two in Confidential and two in Disclaimers, each pairing a preview image
        /// with a matching text watermark, with KeyTips "1" to "4".
        /// </summary>
        private static ObservableCollection<WatermarkGallaryItem> GetPresetTextWatermarkItems()
        {
            return new ObservableCollection<WatermarkGallaryItem>
                       {
                           new WatermarkGallaryItem
                               {
                                   Group = ConfidentialGroupName,
                                   WatermarkType = RFPageWatermarkType.TextWatermark,
                                   Icon = GetImage(RFWatermarkPreSets.Confidential_1),
                                   Watermark = GetTextWatermark(RFWatermarkPreSets.Confidential_1),
                                   KeyTip = "1"
                               },
                           new WatermarkGallaryItem
                               {
                                   Group = ConfidentialGroupName, 
                                   WatermarkType = RFPageWatermarkType.TextWatermark,
                                   Icon = GetImage(RFWatermarkPreSets.Confidential_2),
                                   Watermark = GetTextWatermark(RFWatermarkPreSets.Confidential_2),
                                   KeyTip = "2"
                               },
                           new WatermarkGallaryItem
                               {
                                   Group = DisclaimersGroupName, 
                                   WatermarkType = RFPageWatermarkType.TextWatermark,
                                   Icon = GetImage(RFWatermarkPreSets.Disclaimers_1),
                                   Watermark = GetTextWatermark(RFWatermarkPreSets.Disclaimers_1),
                                   KeyTip = "3"
                               },
                           new WatermarkGallaryItem
                               {
                                   Group = DisclaimersGroupName, 
                                   WatermarkType = RFPageWatermarkType.TextWatermark,

                                   Icon = GetImage(RFWatermarkPreSets.Disclaimers_2),
                                   Watermark = GetTextWatermark(RFWatermarkPreSets.Disclaimers_2),
                                   KeyTip = "4"
                               }
                       };
        }

        /// <summary>
        /// Builds a new 80x110 preview Image per call. Presets without a case return an image with
        /// no Source.
        /// </summary>
        private static Image GetImage(RFWatermarkPreSets wPreset)
        {
            var img = new Image { Width = 80, Height = 110 };
            string imageFileName = null;
            switch (wPreset)
            {
                case RFWatermarkPreSets.Confidential_1:
                    imageFileName = "Hux80_WatermarkConfidential.png";
                    break;
                case RFWatermarkPreSets.Confidential_2:
                    imageFileName = "Hux80_WatermarkConfidentialDiagonal.png";
                    break;
                case RFWatermarkPreSets.Disclaimers_1:
                    imageFileName = "Hux80_WatermarkDraft.png";
                    break;
                case RFWatermarkPreSets.Disclaimers_2:
                    imageFileName = "Hux80_WatermarkDraftDiagonal.png";
                    break;
            }

            if (imageFileName != null)
            {
                var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/images/" + imageFileName,
                                           UriKind.RelativeOrAbsolute);
                bitmap.EndInit();
                img.Source = bitmap;
            }
            return img;
        }

        /// <summary>
        /// Returns a bare ImageSource for the menu entry's Icon, not an Image element as the
        /// gallery items use.
        /// </summary>
        private static System.Windows.Media.ImageSource GetCustomWatermarkImageSource()
        {
            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/images/Hux16_WatermarkAdd.png", UriKind.RelativeOrAbsolute);
            bitmapImage.EndInit();
            return bitmapImage;
        }

        private static System.Windows.Media.ImageSource GetRemoveWatermarkImageSource()
        {
            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri("pack://application:,,,/Brivodex.RF.Resources;component/images/Hux16_WatermarkRemove.png", UriKind.RelativeOrAbsolute);
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Every call creates a new watermark with shared styling: Arial 80 bold, light gray,
        /// opacity 0.9. The switch then sets only text and orientation. For example, Confidential_2
        /// gives "CONFIDENTIAL" drawn diagonally, while Disclaimers_1 gives "DRAFT" drawn straight.
        /// Presets without a case keep Text unset.
        /// </summary>
        private static RFTextWatermark GetTextWatermark(RFWatermarkPreSets wPreset)
        {
            var textWatermark = new RFTextWatermark
                                    {
                                        Opacity = 0.9,
                                        FontFamily = new System.Windows.Media.FontFamily("Arial"),
                                        FontSize = 80,
                                        FontWeight = FontWeights.Bold,
                                        TextColor = System.Windows.Media.Brushes.LightGray,
                                        WatermarkType = RFPageWatermarkType.TextWatermark
                                    };
            switch (wPreset)
            {
                case RFWatermarkPreSets.Confidential_1:
                    textWatermark.Text = "CONFIDENTIAL";
                    textWatermark.IsDiagonal = false;
                    break;
                case RFWatermarkPreSets.Confidential_2:
                    textWatermark.Text = "CONFIDENTIAL";
                    textWatermark.IsDiagonal = true;
                    break;
                case RFWatermarkPreSets.Disclaimers_1:
                    textWatermark.Text = "DRAFT";
                    textWatermark.IsDiagonal = false;
                    break;
                case RFWatermarkPreSets.Disclaimers_2:
                    textWatermark.Text = "DRAFT";
                    textWatermark.IsDiagonal = true;
                    break;
            }
            return textWatermark;
        }

        /// <summary>
        /// The gallery runs the command with the picked preset; the selection is cleared so the
        /// same preset can be applied again. That reset raises this method with a null NewValue,
        /// which returns early.
        /// </summary>
        protected override void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnSelectedItemChanged(e);
            if (e.NewValue == null) return;
            SelectedItem = null;
        }
    }

    /// <summary>
    /// Gallery entry for one watermark choice. WatermarkType says which kind is applied, and
    /// Watermark holds the preset object for text presets.
    /// </summary>
    public class WatermarkGallaryItem : RibbonGallaryItem
    {
        private string _keyTip;

        public RFPageWatermarkType WatermarkType { get; set; }

        public Image Icon { get; set; }

        public RFWatermark Watermark { get; set; }

        public string KeyTip
        {
            get { return _keyTip; }
            set
            {
                _keyTip = value;
                if (_keyTip != null)
                {
                    SetValue(Fluent.KeyTip.KeysProperty, _keyTip);    
                }
            }
        }

        /// <summary>
        /// Drops the Icon and Watermark references and removes the locally set key tip when the
        /// item is disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();
            Icon = null;
            Watermark = null;
            ClearValue(Fluent.KeyTip.KeysProperty);
        }
    }

    /// <summary>
    /// Base for gallery items. Being a DependencyObject lets the Fluent KeyTip.Keys attached
    /// property be set on items, and Group is the value the galleries' GroupBy and filters match
    /// on.
    /// </summary>
    public class RibbonGallaryItem : DependencyObject, IDisposable
    {
        public virtual string Group { get; set; }

        public void Dispose()
        {
            // Subclasses release their own resources in OnDisposing, which runs before
            // finalization is suppressed.
            OnDisposing();
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDisposing()
        {
        }
    }
}
