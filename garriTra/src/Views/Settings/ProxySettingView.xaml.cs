using System.Windows.Controls;

namespace garriTra.Views.Settings
{
    /// <summary>
    /// Interaction logic for ProxySettingView.xaml
    /// </summary>
    public partial class ProxySettingView : UserControl
    {
        /// <summary>
        /// The matching view model is bound outside this class, so the constructor only loads the
        /// markup.
        /// </summary>
        public ProxySettingView()
        {
            InitializeComponent();
        }
    }
}
