namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EnterpriseView.xaml
    /// </summary>
    public partial class EnterpriseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnterpriseView"/> class.
        /// </summary>
        public EnterpriseView()
        {
            // Builds the tree from XAML and sets the AvatarGrid field, which reads as null until
            // this call returns.
            this.InitializeComponent();
        }
    }
}
