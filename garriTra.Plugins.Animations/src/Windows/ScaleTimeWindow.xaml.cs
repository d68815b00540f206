using garriTra.Controls.Controls;

namespace garriTra.Plugins.Animations.Windows
{
    /// <summary>
    /// Interaction logic for ScaleTimeWindow.xaml
    /// </summary>
    public partial class ScaleTimeWindow : MetroToolWindow
    {
        /// <summary>
        /// Opened by Plugin via Host.ShowWindow, paired with ScaleTimeViewModel.
        /// </summary>
        public ScaleTimeWindow()
        {
            InitializeComponent();
        }
    }
}
