/*
 * Rebuilds its own children into a grid layout once, during initialization. LoadStyle reads
 * Styles/<type name>.xaml: the style keyed by the type name supplies, through its template's root
 * Grid, the column definitions and a row template, and two further keys supply styles for columns
 * 0 and 1. Remake then turns each CustomRow child into a grid row and each CustomCell in it into a
 * StackPanel at that row and the cell's column. Columns are widened to the largest explicit cell
 * width.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using VALNEVIK.Brivodex.Utilities;
using VALNEVIK.Brivodex.RF.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters.CustomPanel
{
    /// <summary>
    /// A panel that is similar to Table, but custom designed to be lighter and full-automated.
    /// Each element of CustomRow must be CustomCell, but each CustomCell may fit multiple
    /// XAML element, which has to be put in a StackPanel.
    /// </summary>
    public class CustomTable : Grid
    {
        private const string StyleName_Column00 = "CustomTable_Column_0";
        private const string StyleName_Column01 = "CustomTable_Column_1";
        private RowDefinition RowTemplate;
        private Style StyleColumn00, StyleColumn01;

        protected override void OnInitialized(System.EventArgs e)
        {
            // Remake runs before base.OnInitialized, so the layout is already rebuilt when the
            // Initialized event is raised.
            Remake();
            base.OnInitialized(e);
        }

        private void Remake()
        {
            LoadStyle();
            // Wrappers are collected here and swapped in after the loop, so Children is not
            // changed while it is being enumerated.
            List<UIElement> uiElementList = new List<UIElement>();

            int rowIndex = 0;
            foreach (UIElement row in Children)
            {
                // Children that are not CustomRow, and row children that are not CustomCell, are
                // not carried over and disappear when Children is cleared.
                if (row is CustomRow)
                {
                    CustomRow customRow = (CustomRow)row;
                    // Each row needs its own RowDefinition object, so the template is cloned
                    // rather than added.
                    RowDefinition rowDefinition = RowTemplate.CloneXamlStuff();
                    RowDefinitions.Add(rowDefinition);

                    foreach (UIElement col in customRow.Children)
                    {
                        if (col is CustomCell)
                        {
                            CustomCell customCell = (CustomCell)col;
                            object widthObj = customCell.GetValue(CustomCell.WidthProperty);
                            if (widthObj != null)
                            {
                                double width = (double)widthObj;
                                // Width reads as NaN when unset; NaN and infinity leave the column
                                // untouched.
                                if (!double.IsNaN(width) && !double.IsInfinity(width))
                                {
                                    bool isBetter = true;
                                    // ColumnIndex must index a column defined by the template; the
                                    // indexer throws otherwise.
                                    GridLength existingWidth = ColumnDefinitions[customCell.ColumnIndex].Width;
                                    // A column with Auto or star width always takes the cell's
                                    // width, while an absolute one only grows. For an existing
                                    // width of 100, a cell width of 120 gives 120, and a cell
                                    // width of 80 keeps 100.
                                    if (existingWidth.IsAbsolute)
                                    {
                                        isBetter = existingWidth.Value < width;
                                    }

                                    if (isBetter)
                                    {
                                        ColumnDefinitions[customCell.ColumnIndex].Width = new GridLength(width);
                                    }
                                }
                            }
                            // The row index counts only CustomRow children, so the third CustomRow
                            // lands in grid row 2.
                            FrameworkElement frameworkElement = customCell.WrapItOut(rowIndex);
                            Style styleApplying = null;
                            // Only columns 0 and 1 have styles; a cell in any other column, or one
                            // whose style is missing, keeps the StackPanel's default style.
                            switch(customCell.ColumnIndex)
                            {
                                case 0:
                                    styleApplying = StyleColumn00;
                                    break;
                                case 1:
                                    styleApplying = StyleColumn01;
                                    break;
                            }
                            if (styleApplying != null)
                            {
                                frameworkElement.Style = styleApplying;
                            }
                            uiElementList.Add(frameworkElement);
                        }
                    }
                    rowIndex++;
                }
            }

            Children.Clear();
            foreach (UIElement uiElement in uiElementList)
            {
                Children.Add(uiElement);
            }
        }

        private void LoadStyle()
        {
            // The runtime type's own name is used, so a subclass looks for its own Styles file and
            // style key.
            string myTypeName = GetType().Name;

            System.Uri uri = GetType().GetUri("Styles/" + myTypeName + ".xaml");
            System.Windows.ResourceDictionary resourceDictionary = new System.Windows.ResourceDictionary();
            resourceDictionary.Source = uri;
            object resourceObj = null;

            // The indexer yields null for a missing key, which skips the layout part; the column
            // styles below are still read.
            resourceObj = resourceDictionary[myTypeName];
            if (resourceObj != null)
            {
                Style style = (Style)resourceObj;
                // The style is applied to a throwaway UserControl only to reach its Template,
                // whose LoadContent builds a fresh copy of the template's visual tree.
                UserControl c = new UserControl();
                c.Style = style;                
                if (c.Template != null)
                {
                    object controlTemplate = null;
                    if (c.Template.HasContent)
                    {
                        controlTemplate = c.Template.LoadContent();
                    }
                    if (controlTemplate != null && controlTemplate is Grid)
                    {
                        Grid grid = (Grid)controlTemplate;
                        ColumnDefinitions.Clear();
                        // Definitions are moved one at a time, each removed from the template grid
                        // before being added, since a definition can belong to only one grid.
                        while (grid.ColumnDefinitions.Count > 0)
                        {
                            ColumnDefinition columnDefinition = grid.ColumnDefinitions[0];
                            grid.ColumnDefinitions.RemoveAt(0);
                            this.ColumnDefinitions.Add(columnDefinition);
                        }

                        // Existing rows are cleared, and any row definitions after the first are
                        // ignored.
                        RowDefinitions.Clear();
                        if (grid.RowDefinitions.Count > 0) // uses the first row definition as the row template.
                        {
                            RowTemplate = grid.RowDefinitions[0].CloneXamlStuff();
                        }
                    }
                }
            }

            resourceObj = resourceDictionary[StyleName_Column00];
            if (resourceObj != null)
            {
                StyleColumn00 = (Style)resourceObj;
            }

            resourceObj = resourceDictionary[StyleName_Column01];
            if (resourceObj != null)
            {
                StyleColumn01 = (Style)resourceObj;
            }
        }
    }
}
