// Stand-in for the Fluent ribbon library: Gallery is a list box whose items can be filtered by
// group. Each filter names the groups it shows; GroupBy names the item property that gives an
// item's group. Picking a filter (the selector above the items, shown when there are filters)
// keeps only the items of its groups. InRibbonGallery is a gallery laid out in a row for the
// ribbon; GalleryItem is a gallery's item. The templates are in Themes/Generic.xaml.
namespace Fluent
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// List of items that can be filtered by group.
    /// </summary>
    public class Gallery : ListBox
    {
        /// <summary>
        /// Name of the item property whose value is the item's group.
        /// </summary>
        public static readonly DependencyProperty GroupByProperty = DependencyProperty.Register(
            "GroupBy",
            typeof(string),
            typeof(Gallery),
            new FrameworkPropertyMetadata(null, OnFilterSettingChanged));

        /// <summary>
        /// Filter in use; null shows every item.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterProperty = DependencyProperty.Register(
            "SelectedFilter",
            typeof(GalleryGroupFilter),
            typeof(Gallery),
            new FrameworkPropertyMetadata(null, OnFilterSettingChanged));

        private readonly ObservableCollection<GalleryGroupFilter> _filters = new ObservableCollection<GalleryGroupFilter>();

        static Gallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Gallery), new FrameworkPropertyMetadata(typeof(Gallery)));
        }

        public Gallery()
        {
            this._filters.CollectionChanged += this.OnFiltersChanged;
        }

        /// <summary>
        /// Filters offered to the user. The first one added is selected.
        /// </summary>
        public ObservableCollection<GalleryGroupFilter> Filters
        {
            get { return this._filters; }
        }

        public string GroupBy
        {
            get { return (string)GetValue(GroupByProperty); }
            set { SetValue(GroupByProperty, value); }
        }

        public GalleryGroupFilter SelectedFilter
        {
            get { return (GalleryGroupFilter)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        /// <summary>
        /// Items that are not gallery items are shown in one.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GalleryItem();
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // A new source starts unfiltered; the selected filter is put on it again.
            if (this.SelectedFilter != null)
            {
                this.ApplyFilter();
            }
        }

        private static void OnFilterSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Gallery)d).ApplyFilter();
        }

        /// <summary>
        /// Keeps SelectedFilter on one of the filters: the first one when the selected filter is
        /// removed or none is selected, null when there are none.
        /// </summary>
        private void OnFiltersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.SelectedFilter == null || !this._filters.Contains(this.SelectedFilter))
            {
                this.SelectedFilter = this._filters.FirstOrDefault();
            }
        }

        /// <summary>
        /// Shows only the items whose group is one of the selected filter's groups, or every item
        /// when no filter is selected or GroupBy is not set.
        /// </summary>
        private void ApplyFilter()
        {
            var filter = this.SelectedFilter;
            var groupBy = this.GroupBy;
            if (filter == null || string.IsNullOrEmpty(groupBy))
            {
                if (this.Items.Filter != null)
                {
                    this.Items.Filter = null;
                }

                return;
            }

            var groups = (filter.Groups ?? string.Empty)
                .Split(',')
                .Select(group => group.Trim())
                .ToList();
            this.Items.Filter = item => groups.Contains(GetGroup(item, groupBy));
        }

        private static string GetGroup(object item, string groupBy)
        {
            if (item == null)
            {
                return null;
            }

            var property = TypeDescriptor.GetProperties(item)[groupBy];
            if (property == null)
            {
                return null;
            }

            return Convert.ToString(property.GetValue(item));
        }
    }

    /// <summary>
    /// Filter of a gallery: a title, and the comma-separated names of the groups it shows, for
    /// example "Shapes,Lines".
    /// </summary>
    public class GalleryGroupFilter
    {
        public string Title { get; set; }

        public string Groups { get; set; }
    }

    /// <summary>
    /// Item of a gallery, carrying a command parameter.
    /// </summary>
    public class GalleryItem : ListBoxItem
    {
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(GalleryItem), new PropertyMetadata(null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }

    /// <summary>
    /// Gallery shown in the ribbon itself, its items in a row.
    /// </summary>
    public class InRibbonGallery : Gallery
    {
        static InRibbonGallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InRibbonGallery), new FrameworkPropertyMetadata(typeof(InRibbonGallery)));
        }
    }
}
