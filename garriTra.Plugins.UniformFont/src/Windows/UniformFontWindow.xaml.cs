/*
 * Code-behind for a tool window derived from MetroToolWindow; its constructor only loads the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows;
using garriTra.Controls.Controls;
using garriTra.Logger;
using garriTra.Plugins.UniformFont.Models;
using System.Windows.Controls;

namespace garriTra.Plugins.UniformFont.Windows
{
    /// <summary>
    /// UniformFontWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UniformFontWindow : MetroToolWindow
    {
        public UniformFontWindow()
        {
            InitializeComponent();
        }
    }
}
