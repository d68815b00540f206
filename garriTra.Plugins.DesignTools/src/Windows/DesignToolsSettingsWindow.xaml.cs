/*
 * Code-behind whose constructor only loads the XAML layout of the DesignTools settings window.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.Windows
{
    /// <summary>
    /// DesignToolsSettingsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DesignToolsSettingsWindow
    {
        public DesignToolsSettingsWindow()
        {
            this.InitializeComponent();
        }
    }
}
