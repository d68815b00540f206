using System.Windows.Controls;

namespace garriTra.Views.Settings
{
    /// <summary>
    /// Interaction logic for GeneralSettingView.xaml
    /// </summary>
    public partial class GeneralSettingView : UserControl
    {
        /// <summary>
        /// The matching view model is bound outside this class, so the constructor only loads the
        /// markup.
        /// </summary>
        public GeneralSettingView()
        {
            InitializeComponent();
        }
    }
}
