/*
 * Code-behind whose constructor only builds the window's XAML-defined content.
 */
using garriTra.Controls.Controls;
using garriTra.Models.ViewModels;

namespace garriTra.Plugins.JoinImages.Windows
{
    /// <summary>
    /// JoinImagesWindow.xaml 的交互逻辑
    /// </summary>
    public partial class JoinImagesWindow
    {
        public JoinImagesWindow()
        {
            // Named XAML elements stay null until this generated call runs.
            InitializeComponent();
        }
    }
}
