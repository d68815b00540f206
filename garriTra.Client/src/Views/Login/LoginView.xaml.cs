/*
 * Code-behind for the login view; it only loads the view's XAML-defined content through
 * InitializeComponent.
 */
using garriTra.Client.ViewModels.Login;

namespace garriTra.Client.Views.Login
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView
    {
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
