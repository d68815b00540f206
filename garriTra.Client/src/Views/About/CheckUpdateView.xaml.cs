/*
 * Code-behind for the update-check user control; it only loads the XAML layout.
 */
namespace garriTra.Client.Views.About
{
    using System.Windows.Controls;

    /// <summary>
    /// /// Interaction logic for CheckUpdateView.xaml
    /// </summary>
    public partial class CheckUpdateView : UserControl
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML.
        /// </summary>
        public CheckUpdateView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
