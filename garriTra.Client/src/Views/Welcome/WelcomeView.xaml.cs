/*
 * Code-behind for the welcome user control; it only loads the XAML layout.
 */
namespace garriTra.Client.Views.Welcome
{
    using System.Windows.Controls;

    /// <summary>
    /// /// Interaction logic for WelcomeView.xaml
    /// </summary>
    public partial class WelcomeView : UserControl
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML.
        /// </summary>
        public WelcomeView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
