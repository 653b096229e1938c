namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using global::Fluent;
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Windows.Media;
    
    /// <summary>
    /// RF drop down button with checkable items.
    /// </summary>
    [ContentProperty("ItemCollection")]
    public class RFDropDownButtonWithCheckableItems : DropDownButton
    {
        #region Static dependencies.

        /// <summary>
        /// Command parameter of the collection contains specified item.
        /// </summary>
        public static readonly DependencyProperty UseItemAsCommandParameterProperty =
            DependencyProperty.Register(
            "UseItemAsCommandParameter",
            typeof(bool),
            typeof(RFDropDownButtonWithCheckableItems),
            new UIPropertyMetadata(true));

        /// <summary>
        /// Commands needs to be set on items.
        /// </summary>
        public static readonly DependencyProperty UseCommandForItemsProperty =
            DependencyProperty.Register(
            "UseCommandForItems",
            typeof(bool),
            typeof(RFDropDownButtonWithCheckableItems),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Orientation of the stack panel.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation",
            typeof(Orientation),
            typeof(RFDropDownButtonWithCheckableItems),
            new UIPropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        /// <summary>
        /// Vertical scrollbar visibility.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register(
            "VerticalScrollBarVisibility",
            typeof(ScrollBarVisibility),
            typeof(RFDropDownButtonWithCheckableItems),
            new UIPropertyMetadata(ScrollBarVisibility.Hidden, OnVerticalScrollBarVisibilityChanged));

        #endregion// End Static.

        #region Fields.

        /// <summary>
        /// Scroll viewer control.
        /// </summary>
        private ScrollViewer PART_scrollViewer;

        /// <summary>
        /// Stack panel.
        /// </summary>
        private StackPanel PART_stackPanel;

        /// <summary>
        /// Item collection of RF drop down toggle button.
        /// </summary>
        private readonly ObservableCollection<RFCheckableRibbonMenuItem> _itemCollection = new ObservableCollection<RFCheckableRibbonMenuItem>();

        #endregion

        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="RFDropDownButtonWithCheckableItems"/> class.
        /// </summary>
        public RFDropDownButtonWithCheckableItems()
        {
            // The style is a resource reference, so it follows theme resource changes at run time.
            this.SetResourceReference(StyleProperty, "RibbonDropDownButtonStyle");
           
            // The scroll viewer and stack panel are created in the constructor, so the property
            // callbacks below can use them without null checks.
            this.SetupControl();
            // The handler is attached after SetupControl, so PART_stackPanel exists by the time an
            // added item is handled.
            this._itemCollection.CollectionChanged += this._itemCollection_CollectionChanged;
        }

        #endregion// End Constructors.

        #region Methods.

        /// <summary>
        /// Initializes control such as main component prestentation.
        /// </summary>
        private void SetupControl()
        {
            // Starts Hidden to match the default of VerticalScrollBarVisibilityProperty; the
            // callback runs only when that value changes.
            this.PART_scrollViewer = new ScrollViewer()
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Hidden
            };

            this.PART_stackPanel = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Background = Brushes.White
            };

            this.PART_scrollViewer.Content = PART_stackPanel;

            // The scroll viewer is the only drop-down item; checkable items go into the stack
            // panel, not into Items.
            this.Items.Add(PART_scrollViewer);
        }

        /// <summary>
        /// Triggers when item collection of the drop down button with toggle button changed.
        /// </summary>
        /// <param name="sender">Source of the event changed.</param>
        /// <param name="e">Event argument.</param>
        private void _itemCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Clearing ItemCollection empties the panel; removed or replaced items leave it, and
            // added ones are appended to it.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                PART_stackPanel.Children.Clear();
                return;
            }

            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems.OfType<UIElement>())
                {
                    PART_stackPanel.Children.Remove(oldItem);
                }
            }

            if (e.NewItems == null)
            {
                return;
            }

            // Entries that are not RFCheckableRibbonMenuItem are skipped without error.
            foreach (var newItem in e.NewItems)
            {
                RFCheckableRibbonMenuItem item = newItem as RFCheckableRibbonMenuItem;

                if (item != null)
                {
                    // Read once, when the item is added; changing UseCommandForItems later does
                    // not bind or unbind existing items.
                    if (this.UseCommandForItems)
                    {
                        // Binds the item's Command to this button's Command, so the binding
                        // follows later command changes.
                        item.SetBinding(
                            ButtonBase.CommandProperty,
                            new Binding("Command") { Source = this });

                        // The clicked item itself is then passed to the command.
                        if (this.UseItemAsCommandParameter)
                        {
                            item.CommandParameter = item;
                        }
                    }

                    item.Margin = new Thickness(2);
                    
                    PART_stackPanel.Children.Add(item);
                }
            }
        }

        #endregion// End Methods.

        #region Properties.
  
        /// <summary>
        /// Use toggle button as command parameter property.
        /// </summary>
        public bool UseItemAsCommandParameter
        {
            get
            {
                return (bool)GetValue(UseItemAsCommandParameterProperty);
            }

            set
            {
                SetValue(UseItemAsCommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Use commands for each items.
        /// </summary>
        public bool UseCommandForItems
        {
            get
            {
                return (bool)GetValue(UseCommandForItemsProperty);
            }

            set
            {
                SetValue(UseCommandForItemsProperty, value);
            }
        }

        /// <summary>
        /// Orientation of the stack panel.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Handler for orientation changed.
        /// </summary>
        /// <param name="dObj">RF drop down toggle button.</param>
        /// <param name="e">Event argument.</param>
        private static void OnOrientationChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            RFDropDownButtonWithCheckableItems dropDown = dObj as RFDropDownButtonWithCheckableItems;

            if (dropDown != null)
            {
                dropDown.PART_stackPanel.Orientation = (Orientation)e.NewValue;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether vertical scroll bar.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get
            {
                return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            }

            set
            {
                SetValue(VerticalScrollBarVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Handler for vertical scroll bar visibility changed.
        /// </summary>
        /// <param name="dObj">RF drop down toggle button.</param>
        /// <param name="e">Event argument.</param>
        private static void OnVerticalScrollBarVisibilityChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            RFDropDownButtonWithCheckableItems dropDown = dObj as RFDropDownButtonWithCheckableItems;

            if (dropDown != null)
            {
                dropDown.PART_scrollViewer.VerticalScrollBarVisibility = (ScrollBarVisibility)e.NewValue;

                if (dropDown.PART_scrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible
                    || dropDown.PART_scrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Auto)
                {
                    // A fixed 250 px height gives the scroll bar something to scroll against.
                    // Switching back to Hidden or Disabled keeps the height.
                    dropDown.PART_scrollViewer.Height = 250;
                }
            }
        }

        /// <summary>
        /// Gets collection of toggle buttons.
        /// </summary>
        public ObservableCollection<RFCheckableRibbonMenuItem> ItemCollection
        {
            get { return _itemCollection; }
        }

        #endregion// End Properties.
    }
}
