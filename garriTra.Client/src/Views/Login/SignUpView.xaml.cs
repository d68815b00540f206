/*
 * Code-behind for the sign-up view; it only loads the view's XAML-defined content through
 * InitializeComponent.
 */
using garriTra.Client.ViewModels.Login;

namespace garriTra.Client.Views.Login
{
    /// <summary>
    /// SignUpView.xaml 的交互逻辑
    /// </summary>
    public partial class SignUpView
    {
        public SignUpView()
        {
            InitializeComponent();
        }
    }
}
