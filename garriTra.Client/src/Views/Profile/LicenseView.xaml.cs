namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for LisenceView.xaml
    /// </summary>
    public partial class LicenseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseView"/> class.
        /// </summary>
        public LicenseView()
        {
            // Builds the tree from LisenceView.xaml, whose x:Class names LicenseView; renaming
            // either side breaks this call.
            this.InitializeComponent();
        }
    }
}
