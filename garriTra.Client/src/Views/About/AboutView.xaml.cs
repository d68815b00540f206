/*
 * Code-behind for the About user control; its only work is loading the XAML layout.
 */
namespace garriTra.Client.Views.About
{
    using System.Windows.Controls;

    /// <summary>
    /// /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : UserControl
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML.
        /// </summary>
        public AboutView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
