namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AccountsView.xaml
    /// </summary>
    public partial class AccountsView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsView"/> class.
        /// </summary>
        public AccountsView()
        {
            // Builds the tree from XAML and sets the RootControl field, which stays null until
            // this call returns.
            this.InitializeComponent();
        }
    }
}
