namespace garriTra.Client.Views.Login
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for LoginOrSignUpView.xaml
    /// </summary>
    public partial class LoginOrSignUpView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginOrSignUpView"/> class.
        /// </summary>
        public LoginOrSignUpView()
        {
            // Sets TransitionControl, AdvertisementsItemsControl, WebBrowserControl and
            // RootControl from XAML; each reads as null until this call returns.
            this.InitializeComponent();
        }
    }
}
