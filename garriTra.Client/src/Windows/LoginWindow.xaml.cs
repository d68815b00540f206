namespace garriTra.Client.Windows
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginWindow"/> class.
        /// </summary>
        public LoginWindow()
        {
            // Loads the XAML markup for this window; anything added to the constructor that
            // touches the window's content must come after this call.
            this.InitializeComponent();
        }
    }
}
