using System.Windows.Controls;

namespace garriTra.Plugins.ThemeLibrary.Views
{
    /// <summary>
    /// 主题素材库视图
    /// </summary>
    public partial class ThemeLibraryView : UserControl
    {
        public ThemeLibraryView()
        {
            InitializeComponent();
        }
    }
}
