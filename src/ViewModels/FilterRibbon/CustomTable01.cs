/*
 * Two-column filter ribbon table whose columns take the styles named below, looked up in the
 * shared table resource file.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.FilterRibbon
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    
    using VALNEVIK.Brivodex.RF.Utilities;
    using VALNEVIK.Brivodex.Utilities;

    public class CustomTable01 : CustomTableBase
    {
        /// <summary>
        /// Keys are column indexes. A name with no matching resource leaves that column's cells
        /// with their own style.
        /// </summary>
        protected override Dictionary<int, string> DefineColumnStyleNameList()
        {
            return new Dictionary<int, string>
                       {
                             { 0, "CustomTable01_Column_00" }
                           , { 1, "CustomTable01_Column_01" }
                       };
        }
    }
}
