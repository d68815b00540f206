using System.Windows.Controls;

namespace garriTra.Plugins.ColorLibrary.Views
{
    /// <summary>
    /// 配色库视图
    /// </summary>
    public partial class ColorLibraryView : UserControl
    {
        public ColorLibraryView()
        {
            InitializeComponent();
        }
    }
}
