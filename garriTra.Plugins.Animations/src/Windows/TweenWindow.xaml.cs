using garriTra.Controls.Controls;

namespace garriTra.Plugins.Animations.Windows
{
    /// <summary>
    /// Interaction logic for TweenWindow.xaml
    /// </summary>
    public partial class TweenWindow : MetroToolWindow
    {
        /// <summary>
        /// Opened by Plugin via Host.ShowWindow, paired with TweenViewModel.
        /// </summary>
        public TweenWindow()
        {
            InitializeComponent();
        }
    }
}
