namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AddBindingView.xaml
    /// </summary>
    public partial class AddBindingView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddBindingView"/> class.
        /// </summary>
        public AddBindingView()
        {
            // Builds the control tree from the XAML markup; constructor code that uses its content
            // must run after this call.
            this.InitializeComponent();
        }
    }
}
