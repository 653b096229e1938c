/*
 * A ListView that sorts its items by one property when a column header is clicked, and swaps that
 * column's header template to show the direction. The constructor loads fallback templates from a
 * XAML dictionary named after the runtime type. When any of the three string dependency properties
 * is set, it names a resource that is used instead of the matching fallback. OnInitialized
 * registers the click handler and applies an ascending sort on the first column flagged as
 * default. lastSortedOnColumn and lastDirection are shared by the click toggle, ClearSorting and
 * the SortingColumn property. SortingColumn can only map a column back to its header after Loaded
 * has filled Headers.
 */
using VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using VALNEVIK.Brivodex.RF.Utilities;
using VALNEVIK.Brivodex.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Base
{
    /// <summary>
    /// Represent a customized ListView, where supports two more special sorting column template.
    /// 
    /// <para>This class contains only the important methods. Please see "Brivodex.RF.API.Reports.ViewModels.AdditionalFilters.SortingColumnViewModel" for more details how to use this class.</para>
    /// </summary>
    public class CustomListView : ListView
    {
        /// <summary>
        /// The empty default means no resource key is set, so header updates fall back to the
        /// templates loaded in the constructor.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderSortedAscendingTemplateProperty = DependencyProperty.Register(
            "ColumnHeaderSortedAscendingTemplate", typeof (string), typeof (CustomListView), new UIPropertyMetadata(""));

        public static readonly DependencyProperty ColumnHeaderSortedDescendingTemplateProperty = DependencyProperty.Register(
            "ColumnHeaderSortedDescendingTemplate", typeof (string), typeof (CustomListView), new UIPropertyMetadata(""));

        public static readonly DependencyProperty ColumnHeaderNotSortedTemplateProperty = DependencyProperty.Register(
            "ColumnHeaderNotSortedTemplate", typeof (string), typeof (CustomListView), new UIPropertyMetadata(""));


        /// <summary>
        /// These are the keys looked up in the per-type style dictionary; a key that is not there
        /// leaves the matching fallback template null.
        /// </summary>
        private const string StyleNameNoSorting = "HeaderTemplateTransparent";
        private const string StyleNameAscSorting = "HeaderTemplateArrowUp";
        private const string StyleNameDescSorting = "HeaderTemplateArrowDown";

        private DataTemplate StyleTemplateNone;
        private DataTemplate StyleTemplateAsc;
        private DataTemplate StyleTemplateDesc;

        /// <summary>
        /// Holds the column whose header shows the sort state, or null when nothing is sorted.
        /// </summary>
        private CustomGridViewColumn lastSortedOnColumn;
        /// <summary>
        /// Holds the direction of the last applied sort; the next click on the same sort property
        /// flips it.
        /// </summary>
        private ListSortDirection lastDirection;

        /// <summary>
        /// Get all visible Headers.
        /// </summary>
        public List<GridViewColumnHeader> Headers = new List<GridViewColumnHeader>();

        public CustomListView()
        {
            // GetType() returns the runtime type, so a derived list loads its own dictionary, for
            // example Styles/CustomListView.xaml for this class.
            string ListName = GetType().Name;

            var uri = GetType().GetUri(@"Styles/" + ListName + ".xaml");
            var resource = new ResourceDictionary { Source = uri };

            object styleNo = resource[StyleNameNoSorting];
            if (styleNo != null) StyleTemplateNone = (DataTemplate)styleNo;

            object styleAsc = resource[StyleNameAscSorting];
            if (styleAsc != null) StyleTemplateAsc = (DataTemplate)styleAsc;

            object styleDesc = resource[StyleNameDescSorting];
            if (styleDesc != null) StyleTemplateDesc = (DataTemplate)styleDesc;

            // Header elements only exist in the visual tree once the list is laid out, so
            // collecting them waits for Loaded.
            Loaded += OnLoaded;
        }

        public string ColumnHeaderSortedAscendingTemplate
        {
            set { SetValue(ColumnHeaderSortedAscendingTemplateProperty, value); }
            get { return (string)GetValue(ColumnHeaderSortedAscendingTemplateProperty); }
        }

        public string ColumnHeaderSortedDescendingTemplate
        {
            set { SetValue(ColumnHeaderSortedDescendingTemplateProperty, value); }
            get { return (string)GetValue(ColumnHeaderSortedDescendingTemplateProperty); }
        }

        public string ColumnHeaderNotSortedTemplate
        {
            set { SetValue(ColumnHeaderNotSortedTemplateProperty, value); }
            get { return (string)GetValue(ColumnHeaderNotSortedTemplateProperty); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            // Registered on the list itself because Click bubbles up from the header buttons.
            // Buttons inside items raise Click too, and the handler filters them out.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
            var gridview = View as GridView;
            if (gridview != null)
            {
                CustomGridViewColumn column = null;
                // The loop leaves column null unless a flagged CustomGridViewColumn is found; the
                // first flagged column wins.
                foreach (GridViewColumn col in gridview.Columns)
                {
                    column = col as CustomGridViewColumn;
                    if (column != null && column.IsDefaultSortColumn) break;

                    column = null;
                }

                if (column != null)
                {
                    lastSortedOnColumn = column;
                    Sort(column.SortPropertyName, ListSortDirection.Ascending);

                    // A key that is set but does not resolve to a DataTemplate leaves the header
                    // template null, because of the as cast.
                    if (!String.IsNullOrEmpty(ColumnHeaderSortedAscendingTemplate))
                    {
                        column.HeaderTemplate = TryFindResource(ColumnHeaderSortedAscendingTemplate) as DataTemplate;
                    }
                    else
                    {
                        column.HeaderTemplate = StyleTemplateAsc;
                    }
                    // Selects the first item of the view that was just sorted.
                    SelectedIndex = 0;
                }
            }
            base.OnInitialized(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            FindHeaders();
        }

        /// <summary>
        /// Allocate the sorting to the event correct column. Used for the clicked GridViewColumn
        /// </summary>
        /// <param name="headerClicked">the clicked GridViewColumnHeader</param>
        private void SortColumn(GridViewColumnHeader headerClicked)
        {
            if (headerClicked != null)
            {
                // The padding header fills the space right of the last column and has no column to
                // sort by.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    var column = headerClicked.Column as CustomGridViewColumn;
                    if (column != null && !String.IsNullOrEmpty(column.SortPropertyName))
                    {
                        bool isNewSort = false;
                        ListSortDirection direction;
                        // Columns are matched by sort property name, ignoring case, not by
                        // instance. For example, after an ascending sort on "Name", a click on a
                        // column whose SortPropertyName is "name" sorts descending instead of
                        // starting a new sort.
                        if (lastSortedOnColumn == null || String.IsNullOrEmpty(lastSortedOnColumn.SortPropertyName) || !String.Equals(column.SortPropertyName, lastSortedOnColumn.SortPropertyName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isNewSort = true;
                            direction = ListSortDirection.Ascending;
                        }
                        else
                        {
                            direction = lastDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                        }

                        string sortBy = column.SortPropertyName;

                        // The sort is applied before the header template changes, and it records
                        // the new direction in lastDirection.
                        Sort(sortBy, direction);
                        if (direction == ListSortDirection.Ascending)
                        {
                            if (!String.IsNullOrEmpty(ColumnHeaderSortedAscendingTemplate))
                                column.HeaderTemplate = TryFindResource(ColumnHeaderSortedAscendingTemplate) as DataTemplate;
                            else
                                column.HeaderTemplate = StyleTemplateAsc;
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(ColumnHeaderSortedDescendingTemplate))
                                column.HeaderTemplate = TryFindResource(ColumnHeaderSortedDescendingTemplate) as DataTemplate;
                            else
                                column.HeaderTemplate = StyleTemplateDesc;
                        }
                        
                        // Only a change of column resets the old header. On a toggle,
                        // lastSortedOnColumn is this same column, and a reset would overwrite the
                        // arrow that was just set. The reset must run before lastSortedOnColumn
                        // moves to the new column below.
                        if (isNewSort)
                        {
                            RemoveSortedStyle();
                        }
                        lastSortedOnColumn = column;
                    }
                }
            }
        }

        /// <summary>
        /// Event if a column is clicked to sort
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // Only clicks that come from a column header lead to a sort; other buttons are
            // ignored.
            if (e.OriginalSource is GridViewColumnHeader)
            {
                SortColumn(e.OriginalSource as GridViewColumnHeader);
            }
        }

        /// <summary>
        /// Remove the style of a previous sorted column.
        /// </summary>
        /// <returns>true, if removed correctly.</returns>
        private bool RemoveSortedStyle()
        {
            // Returns false when no column is recorded; callers here do not use the result.
            if (lastSortedOnColumn == null) return false;

            if (!String.IsNullOrEmpty(ColumnHeaderNotSortedTemplate))
                lastSortedOnColumn.HeaderTemplate = TryFindResource(ColumnHeaderNotSortedTemplate) as DataTemplate;
            else
                lastSortedOnColumn.HeaderTemplate = StyleTemplateNone;

            // True only when the not-sorted template resolved to a non-null DataTemplate.
            return lastSortedOnColumn.HeaderTemplate != null;
        }

        /// <summary>
        /// Execute the sort.
        /// </summary>
        /// <param name="sortBy">the property to sort by</param>
        /// <param name="direction">descending or ascending sorting</param>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            // Clearing before adding keeps exactly one sort level. The recorded direction is what
            // the next click toggles from. Items is the list's own view, there with or without an
            // items source, and passes its sorting on to one set later.
            lastDirection = direction;
            ICollectionView dataView = Items;
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
        }

        /// <summary>
        /// Deletes all sorting.
        /// </summary>
        public void ClearSorting()
        {
            // Does nothing when no column sort is recorded.
            if (lastSortedOnColumn == null) return;
            RemoveSortedStyle();
            Items.SortDescriptions.Clear();
            lastSortedOnColumn = null;
            // Resets the direction so the SortingColumn getter reports ascending with a null
            // header.
            lastDirection = ListSortDirection.Ascending;
        }

        public SortingColumnInfo SortingColumn
        {
            get
            {
                // The header is null when nothing is sorted, when Headers has not yet been filled
                // on Loaded, or when the column has no collected header.
                return new SortingColumnInfo(GetHeader(lastSortedOnColumn), lastDirection);
            }
            set
            {
                if (value == null || value.Header == null)
                {
                    ClearSorting();
                    return;
                }
                // Compares the recorded column with the requested header's column by Equals.
                bool isEqual = lastSortedOnColumn != null && lastSortedOnColumn.Equals(value.Header.Column);
                // This check is only consulted when the requested column is already the sorted
                // one.
                bool isTheSameImpliesNoSortIsNeeded = lastDirection == value.SortDirection;

                if (isEqual)
                {
                    // SortColumn toggles the direction, so one call turns the current direction
                    // into the requested one.
                    if (!isTheSameImpliesNoSortIsNeeded)
                        SortColumn(value.Header);
                }
                else
                {
                    // For another column, the first call starts a new ascending sort. The second
                    // call, made only for Descending, flips it, so Descending needs two sorts.
                    SortColumn(value.Header);

                    // sorting has only 2 values
                    if (value.SortDirection == ListSortDirection.Descending)
                    {
                        SortColumn(value.Header);
                    }
                }
            }
        }

        /// <summary>
        /// searches all visible GridViewColumnHeader and adds the founded to the Headers-List.
        /// Better call this method after all dynamic-added columns are set.
        ///  -> does not call this method everytime when dynamic added. 
        ///     Better when all columns are initialized before dynamic loaded.
        ///
        /// If called more than once, the early founded Headers will be erased.
        ///  
        /// </summary>
        private void FindHeaders()
        {
            // Clearing first keeps the list free of duplicates when Loaded fires again.
            Headers.Clear();
            foreach (GridViewColumnHeader c in VisualTreeHelperEx.GetChildsByType<GridViewColumnHeader>(this, true))
            {
                // Headers without a column, such as the padding header, are skipped.
                if (c.Column != null)
                {
                    Headers.Add(c);
                }
            }
        }

        private GridViewColumnHeader GetHeader(GridViewColumn column)
        {
            if (column == null)
            {
                return null;
            }
            // Returns null when no collected header refers to the column. SingleOrDefault throws
            // if more than one header refers to it.
            return Headers.SingleOrDefault(h => h.Column.Equals(column));
        }
    }
}
