/*
 * Code-behind for the control that hosts the browser; it only loads its XAML.
 */
namespace garriTra.Client.Views.WebBrowser
{
    using System.Windows.Controls;

    /// <summary>
    /// WebBrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class WebBrowserView : UserControl
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML.
        /// </summary>
        public WebBrowserView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
