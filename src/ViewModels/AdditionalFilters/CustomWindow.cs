/*
 * Concrete Additional Filters window that keeps the base setup; its SetCustomControlHost does
 * nothing with the host it receives.
 */
using System.Windows;
using System.Windows.Controls;

using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Base;
using VALNEVIK.Brivodex.RF.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    public class CustomWindow : CustomWindowBase
    {
        public override void SetCustomControlHost(CustomControlHostBase uiCustomControlHost)
        {
        }
    }
}
