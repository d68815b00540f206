namespace garriTra.Client.Views.Profile
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ChangeBindingView.xaml
    /// </summary>
    public partial class ChangeBindingView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeBindingView"/> class.
        /// </summary>
        public ChangeBindingView()
        {
            // Builds the control tree from the XAML markup; any constructor code that uses its
            // content belongs after this call.
            this.InitializeComponent();
        }
    }
}
