/*
 * Code-behind for a user control whose constructor only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.Custom
{
    public partial class RFFontStyleSelectionUC : UserControl
    {
        public RFFontStyleSelectionUC()
        {
            InitializeComponent();
        }
    }
}
