namespace garriTra.Client.Views.Login
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ForgotPasswordView.xaml
    /// </summary>
    public partial class ForgotPasswordView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ForgotPasswordView"/> class.
        /// </summary>
        public ForgotPasswordView()
        {
            // Builds the tree from XAML and sets the RootControl field, which reads as null until
            // this call returns.
            this.InitializeComponent();
        }
    }
}
