using System.Windows.Controls;

namespace garriTra.Views.Settings
{
    /// <summary>
    /// Interaction logic for LogSettingView.xaml
    /// </summary>
    public partial class LogSettingView : UserControl
    {
        /// <summary>
        /// The matching view model is bound outside this class, so the constructor only loads the
        /// markup.
        /// </summary>
        public LogSettingView()
        {
            InitializeComponent();
        }
    }
}
