/*
 * Empty panel that only groups cells; CustomTableBase reads its Children and MaxHeight.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.FilterRibbon
{
    using System.Windows;
    using System.Windows.Controls;
    using VALNEVIK.Brivodex.RF.Utilities;

    public class CustomRow : Panel
    {
        
    }
}
