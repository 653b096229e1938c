namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for LoadingAnimation.xaml
    /// </summary>
    public partial class LoadingAnimation
    {
        /// <summary>
        /// The generated InitializeComponent builds the canvas of Block elements.
        /// </summary>
        public LoadingAnimation()
        {
            InitializeComponent();
        }
    }
}
