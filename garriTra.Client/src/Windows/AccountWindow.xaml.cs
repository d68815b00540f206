/*
 * Code-behind for the account window, a MetroWindow whose content is defined in XAML.
 */
namespace garriTra.Client.Windows
{
    using garriTra.Controls.Controls;

    /// <summary>
    /// /// Interaction logic for AccountWindow.xaml
    /// </summary>
    public partial class AccountWindow : MetroWindow
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the window from its XAML.
        /// </summary>
        public AccountWindow()
        {
            InitializeComponent();
        }

        #endregion
    }
}
