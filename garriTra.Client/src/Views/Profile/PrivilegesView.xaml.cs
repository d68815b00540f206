namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PrivilegesView.xaml
    /// </summary>
    public partial class PrivilegesView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivilegesView"/> class.
        /// </summary>
        public PrivilegesView()
        {
            // Builds the control tree from the XAML markup; any constructor code that reads its
            // content belongs after this call.
            this.InitializeComponent();
        }
    }
}
