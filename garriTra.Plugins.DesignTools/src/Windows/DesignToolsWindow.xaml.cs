/*
 * Code-behind for the design tools window; its constructor only loads the XAML-defined content.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.Windows
{
    /// <summary>
    /// DesignToolsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DesignToolsWindow
    {
        public DesignToolsWindow()
        {
            InitializeComponent();
        }
    }
}
