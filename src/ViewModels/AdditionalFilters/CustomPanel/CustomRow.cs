/*
 * Empty panel used only to group CustomCell elements into one CustomTable row.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters.CustomPanel
{
    public class CustomRow: Panel
    {
    }
}
