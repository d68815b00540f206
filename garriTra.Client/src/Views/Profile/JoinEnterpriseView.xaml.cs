namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for JoinEnterpriseView.xaml
    /// </summary>
    public partial class JoinEnterpriseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JoinEnterpriseView"/> class.
        /// </summary>
        public JoinEnterpriseView()
        {
            // Builds the control tree from the XAML markup; any constructor code that reads its
            // content belongs after this call.
            this.InitializeComponent();
        }
    }
}
