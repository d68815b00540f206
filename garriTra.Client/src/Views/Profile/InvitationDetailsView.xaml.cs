namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InvitationDetailsView.xaml
    /// </summary>
    public partial class InvitationDetailsView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvitationDetailsView"/> class.
        /// </summary>
        public InvitationDetailsView()
        {
            // Builds the control tree from the XAML markup; any constructor code that reads its
            // content belongs after this call.
            this.InitializeComponent();
        }
    }
}
