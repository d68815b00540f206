namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProfileView.xaml
    /// </summary>
    public partial class ProfileView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileView"/> class.
        /// </summary>
        public ProfileView()
        {
            // Builds the control tree from the XAML markup; any constructor code that reads its
            // content belongs after this call.
            this.InitializeComponent();
        }
    }
}
