using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls{

    /// <summary>
    /// List view that can turn its grid view columns into a flow document table.
    /// </summary>
    public class RFListView: ListView
    {
        private GridView GView
        {
            get 
            { 
                return View as GridView; 
            }
        }

        /// <summary>
        /// Requires View to be a GridView; any other view leaves GView null and the column loop
        /// throws. Header text comes from Header.ToString(), so a null header also throws. A column
        /// without a DisplayMemberBinding gets empty cells.
        /// </summary>
        public Table GenerateTable()
        {
            Table tbl = new Table();
            TableRowGroup rowGroup = new TableRowGroup();
            tbl.RowGroups.Add(rowGroup);
            TableRow tblheaderrow = new TableRow();
            rowGroup.Rows.Add(tblheaderrow);
            foreach (GridViewColumn item in GView.Columns)
            {
                TableColumn tableColumn = new TableColumn();
                tableColumn.Width = double.IsNaN(item.Width) ? GridLength.Auto : new GridLength(item.Width);
                tbl.Columns.Add(tableColumn);
                TableCell headerCell = new TableCell(new System.Windows.Documents.Paragraph(new Run(item.Header.ToString())));
                tblheaderrow.Cells.Add(headerCell);
            }
            foreach (var item in Items)
            {
                TableRow tblrow = new TableRow();
                rowGroup.Rows.Add(tblrow);
                foreach (GridViewColumn column in GView.Columns)
                {
                    // The cell shows what the column's DisplayMemberBinding gives for the item,
                    // read through a text block whose data context is the item.
                    TextBlock cellText = new TextBlock { DataContext = item };
                    if (column.DisplayMemberBinding != null)
                    {
                        cellText.SetBinding(TextBlock.TextProperty, column.DisplayMemberBinding);
                    }
                    tblrow.Cells.Add(new TableCell(new System.Windows.Documents.Paragraph(new Run(cellText.Text))));
                }
            }
            return tbl;
        }
    }
}
