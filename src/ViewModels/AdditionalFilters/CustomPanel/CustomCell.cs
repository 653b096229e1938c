/*
 * Holds one table cell's content and column; WrapItOut moves its children into a StackPanel set at
 * the given row and ColumnIndex, emptying the cell.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters.CustomPanel
{
    public class CustomCell : Panel
    {
        public int ColumnIndex { get; set; }

        public FrameworkElement WrapItOut(int rowIndex)
        {
            StackPanel sp = new StackPanel();
            
            while (Children.Count>0)
            {
                UIElement uiElement = Children[0];
                // Each child is removed before being added, since a WPF element can have only one
                // logical parent.
                Children.RemoveAt(0);
                sp.Children.Add(uiElement);
            }

            sp.SetValue(Grid.RowProperty, rowIndex);
            sp.SetValue(Grid.ColumnProperty, ColumnIndex);
            return sp;
        }
    }
}
