/*
 * One-column filter ribbon table whose column 0 takes the style named below, when that resource
 * exists.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.FilterRibbon
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    
    using VALNEVIK.Brivodex.RF.Utilities;
    using VALNEVIK.Brivodex.Utilities;

    public class CustomTable02:CustomTableBase
    {
        /// <summary>
        /// Only column 0 is styled here, so cells in any other template column keep their own
        /// style.
        /// </summary>
        protected override Dictionary<int, string> DefineColumnStyleNameList()
        {
            return new Dictionary<int, string>
                       {
                           {
                               0, "CustomTable02_Column_00"
                           }
                       };
        }
    }
}
