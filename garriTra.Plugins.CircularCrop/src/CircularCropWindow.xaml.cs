/*
 * Code-behind for a tool window whose content is defined in its XAML markup.
 */
using System.Windows;
using garriTra.Controls.Controls;

namespace garriTra.Plugins.CircularCrop.Windows
{
    /// <summary>
    /// CircularCropWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CircularCropWindow : MetroToolWindow
    {
        public CircularCropWindow()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
