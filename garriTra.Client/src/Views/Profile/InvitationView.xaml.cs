namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InvitationView.xaml
    /// </summary>
    public partial class InvitationView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvitationView"/> class.
        /// </summary>
        public InvitationView()
        {
            // Builds the tree from XAML and sets the RootControl field, which reads as null until
            // this call returns.
            this.InitializeComponent();
        }
    }
}
