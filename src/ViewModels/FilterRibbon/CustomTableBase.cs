/*
 * Grid that, once, on its first Loaded event, rebuilds its authored CustomRow/CustomCell children
 * into ordinary grid cells. LoadStyle reads a shared resource file. From it, LoadStyle takes the
 * column definitions and a row template from the Grid inside the style keyed by the concrete class
 * name. It also takes the per-column cell styles named by the subclass, and a section separator.
 * Remake then adds one row per CustomRow, wraps and styles each cell, measures cells to fix
 * auto-sized column widths, and replaces all children with the wrappers. Finally, a separator is
 * inserted above this table when the sibling before it is a visible table.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.FilterRibbon
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using VALNEVIK.Brivodex.RF.Utilities;
    using VALNEVIK.Brivodex.Utilities;
    using System;
    using VALNEVIK.Brivodex.UI.Utilities;

    public abstract class CustomTableBase : Grid
    {
        /// <summary>
        /// Taken from the template Grid's first row definition and cloned once per CustomRow.
        /// </summary>
        RowDefinition RowTemplate;
        Dictionary<int, string> ColumnStyleNameList;
        /// <summary>
        /// Only columns whose style name was found in the resources get an entry.
        /// </summary>
        private Dictionary<int, Style> ColumnStyleList = new Dictionary<int, Style>();

        /// <summary>
        /// One entry per template column, keyed by position from 0. Each entry tracks whether the
        /// column is auto-sized and the widest cell measured in it.
        /// </summary>
        private AutoSetColumnWidthFlagsType AutoSetColumnWidthFlags
            = new AutoSetColumnWidthFlagsType();

        /// <summary>
        /// Null when the resources have no SectionSeparator entry, which turns separator insertion
        /// off.
        /// </summary>
        FrameworkElement SectionSeparatorTemplate;
        
        

        /// <summary>
        /// Maps a column index to a style resource key. Called once, on Loaded.
        /// </summary>
        protected abstract Dictionary<int, string> DefineColumnStyleNameList();

        public CustomTableBase()
        {
            this.Loaded += this.OnLoaded;            
        }

        /// <summary>
        /// The style names must be set before Remake, because LoadStyle enumerates them.
        /// Unsubscribing makes the rebuild run only once, so a later Loaded event does not repeat
        /// it.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ColumnStyleNameList = this.DefineColumnStyleNameList();
            this.Remake();
            this.InsertSectionBreakerAsNeeded();
            this.Loaded -= this.OnLoaded;
        }

        /// <summary>
        /// Cells are collected first, because Children cannot change while it is being enumerated.
        /// Any child that is not a CustomRow, and any row child that is not a CustomCell, is
        /// dropped when Children is cleared.
        /// </summary>
        private void Remake()
        {
            this.LoadStyle();
            List<UIElement> cellList = new List<UIElement>();

            // Counts only CustomRow children, so it matches the row definitions added and is the
            // value passed to WrapItOut.
            int rowIndex = 0;
            foreach (UIElement oRow in this.Children)
            {
                if (oRow is CustomRow)
                {
                    CustomRow CustomRow = (CustomRow)oRow;
                    RowDefinition oRowDef = XamlHelper.CloneXamlStuff<RowDefinition>(RowTemplate);
                    this.RowDefinitions.Add(oRowDef);
                    // Height limit for measuring this row's cells; it is Infinity unless the row
                    // sets MaxHeight.
                    double maxHeight = CustomRow.MaxHeight;
                    foreach (UIElement oCell in CustomRow.Children)
                    {
                        if (oCell is CustomCell)
                        {
                            CustomCell CustomCell = (CustomCell)oCell;
                            FrameworkElement wrapper = CustomCell.WrapItOut(rowIndex);
                            Style style = null;
                            // A cell whose column has no style found in resources keeps its own.
                            this.ColumnStyleList.TryGetValue(CustomCell.ColumnIndex, out style);
                            if (style != null)
                            {
                                wrapper.Style = style;
                            }

                            // The cell's ColumnIndex must be a column defined by the template, or
                            // this indexer throws KeyNotFoundException.
                            if (this.AutoSetColumnWidthFlags[CustomCell.ColumnIndex].AutoSet)
                            {
                                // A cell without an explicit Width is measured within the column's
                                // MaxWidth and the row's MaxHeight, and the column keeps the
                                // largest desired width. A single cell with an explicit Width
                                // turns auto-sizing off for its whole column, so the template
                                // width stays even if other cells were already measured.
                                if (double.IsNaN(wrapper.Width))
                                {
                                    var size = new Size(this.ColumnDefinitions[CustomCell.ColumnIndex].MaxWidth, maxHeight);
                                    wrapper.Measure(size);
                                    this.AutoSetColumnWidthFlags[CustomCell.ColumnIndex].SetWidth(wrapper.DesiredSize.Width);
                                }
                                else
                                {
                                    this.AutoSetColumnWidthFlags[CustomCell.ColumnIndex].AutoSet = false;
                                }
                            }


                            cellList.Add(wrapper);
                        }
                    }

                    ++rowIndex;
                }
            }

            // Removes the CustomRow elements. The wrappers are added back below, after the column
            // widths are fixed.
            this.Children.Clear();

            foreach (var customWidthSetting in this.AutoSetColumnWidthFlags.Values.Where(i => i.AutoSet))
            {
                // Auto, star and NaN columns become fixed at the widest measured cell width, or 0
                // when no cell measured wider.
                this.ColumnDefinitions[customWidthSetting.Index].Width =
                        new GridLength(customWidthSetting.AutoSetWidth.GetUIUsableValue());
            }

            foreach (UIElement wrapper in cellList)
            {
                    
                this.Children.Add(wrapper);
            }
        }

        /// <summary>
        /// The resource file is loaded anew for each table. The concrete class name is the style
        /// key, so CustomTable01 reads the style keyed CustomTable01. A missing key yields null
        /// from the indexer, and that part is skipped.
        /// </summary>
        private void LoadStyle()
        {
            try
            {
                string className = this.GetType().Name;
                
                Uri uri = this.GetType().GetUri("Styles/FilterRibbonTable.xaml");
                ResourceDictionary resources = new ResourceDictionary();
                resources.Source = uri;

                object theStyleObject = null;

                string sectionSeparatorResourceKey = "SectionSeparator";
                theStyleObject = resources[sectionSeparatorResourceKey];
                if (theStyleObject != null)
                {
                    this.SectionSeparatorTemplate = (FrameworkElement)resources[sectionSeparatorResourceKey];
                }

                theStyleObject = resources[className];
                if (theStyleObject != null)
                {
                    var theStyle = (Style)theStyleObject;
                    // The style is applied to a throwaway UserControl only to reach its control
                    // template. LoadContent builds a fresh copy of the template's tree, and that
                    // tree's root must be a Grid to be used.
                    UserControl temp = new UserControl();
                    temp.Style = theStyle;
                    if (temp.Template != null)
                    {
                        object content = null;
                        if (temp.Template.HasContent)
                        {
                            content = temp.Template.LoadContent();
                        }

                        if (content != null && content is Grid)
                        {
                            var grid = (Grid)content;
                            // The template Grid's columns replace this grid's own.
                            this.ColumnDefinitions.Clear();
                            var columnIndex = 0;
                            while (grid.ColumnDefinitions.Count > 0)
                            {
                                var column = grid.ColumnDefinitions[0];
                                //cannot Add directly here, must remove from the original list first
                                grid.ColumnDefinitions.RemoveAt(0);
                                this.ColumnDefinitions.Add(column);
                                // For example, Width="*" or "Auto" marks the column for
                                // auto-sizing, while Width="120" keeps it fixed.
                                var isAutoSet = column.Width.IsAuto || column.Width.IsStar || double.IsNaN(column.Width.Value);
                                this.AutoSetColumnWidthFlags.Add(columnIndex++, isAutoSet);
                            }

                            // Row definitions authored on this grid are discarded; Remake adds one
                            // clone of RowTemplate per CustomRow. If the template Grid has no
                            // rows, RowTemplate is left unset.
                            this.RowDefinitions.Clear();
                            if (grid.RowDefinitions.Count > 0)
                            {
                                RowTemplate = XamlHelper.CloneXamlStuff<RowDefinition>(grid.RowDefinitions[0]);
                            }
                        }
                    }
                }

                // A style name with no resource leaves that column without an entry in
                // ColumnStyleList.
                foreach (var index in this.ColumnStyleNameList.Keys)
                {
                    theStyleObject = resources[this.ColumnStyleNameList[index]];
                    if (theStyleObject != null)
                    {
                        this.ColumnStyleList[index] = (Style)theStyleObject;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Gives a table a separator above it when it directly follows a visible table in the same
        /// Panel. For example, a StackPanel holding visible table A and then table B becomes A,
        /// separator, B when B loads. The first table never gets a separator.
        /// </summary>
        private void InsertSectionBreakerAsNeeded()
        {
            if (SectionSeparatorTemplate == null || Parent == null
                || (!(this.Parent is Panel)))
            {
                return;
            }

            Panel parent = this.Parent as Panel;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                if (parent.Children[i].Equals(this))
                {
                    // divider
                    if (i > 0)
                    {
                        CustomTableBase customTableBase = parent.Children[i - 1] as CustomTableBase;
                        if (customTableBase != null && customTableBase.Visibility == Visibility.Visible)
                        {
                            // A clone of the template is inserted at index i, which places it just
                            // before this table.
                            var breaker = XamlHelper.CloneXamlStuff<FrameworkElement>(SectionSeparatorTemplate);
                            parent.Children.Insert(i, breaker);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Per-column auto-size record. Index lets the width loop in Remake find its column.
        /// </summary>
        class ColumnWidthSetting
        {
            private double autoSetWidth = double.NaN;

            public int Index = -1;
            public bool AutoSet = true;
            public double AutoSetWidth
            {
                get => this.autoSetWidth;
                set => this.autoSetWidth = value;
            }

            /// <summary>
            /// Keeps the larger width, comparing both through GetUIUsableValue, and reports whether
            /// the width grew. For values that call leaves unchanged, setting 80, then 120, then
            /// 100 ends at 120.
            /// </summary>
            public bool SetWidth(double width)
            {
                width = width.GetUIUsableValue();
                if (width > this.AutoSetWidth.GetUIUsableValue())
                {
                    this.AutoSetWidth = width;
                    return true;
                }

                return false;

            }

        }

        /// <summary>
        /// The bool overload builds the setting with Index equal to the key.
        /// </summary>
        class AutoSetColumnWidthFlagsType : Dictionary<int, ColumnWidthSetting>
        {
            public void Add(int key, bool autoSet)
            {
                this.Add(key, new ColumnWidthSetting { Index = key, AutoSet = autoSet});
            }
        }
    }
}
