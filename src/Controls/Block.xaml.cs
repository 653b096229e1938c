/*
 * Code-behind that only loads the user control's XAML-defined content.
 */
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public partial class Block : UserControl
    {
        public Block()
        {
            InitializeComponent();
        }
    }
}
