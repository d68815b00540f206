namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ChangePasswordView.xaml
    /// </summary>
    public partial class ChangePasswordView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordView"/> class.
        /// </summary>
        public ChangePasswordView()
        {
            // Builds the tree from XAML and sets the RootControl field, which reads as null until
            // this call returns.
            this.InitializeComponent();
        }
    }
}
