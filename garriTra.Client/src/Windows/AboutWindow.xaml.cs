/*
 * Code-behind for the About window, a MetroWindow whose content comes entirely from its XAML.
 */
namespace garriTra.Client.Windows
{
    using System.Runtime.InteropServices;
    using garriTra.Controls.Controls;

    /// <summary>
    /// /// Interaction logic for AboutWindow.xaml
    /// </summary>
    [ComVisible(false)]
    public partial class AboutWindow : MetroWindow
    {
        #region Constructors


        /// <summary>
        /// The attribute hides this class from COM; the constructor only loads the XAML.
        /// </summary>
        public AboutWindow()
        {
            InitializeComponent();
        }

        #endregion
    }
}
