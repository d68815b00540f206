/*
 * Code-behind for the welcome window, a MetroWindow whose content is defined in XAML.
 */
namespace garriTra.Client.Windows
{
    using garriTra.Controls.Controls;

    /// <summary>
    /// /// Interaction logic for WelcomeWindow.xaml
    /// </summary>
    public partial class WelcomeWindow : MetroWindow
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the window from its XAML.
        /// </summary>
        public WelcomeWindow()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
