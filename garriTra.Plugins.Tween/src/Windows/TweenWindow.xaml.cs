/*
 * Code-behind for the tween tool window; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Media.Animation;
using garriTra.Controls.Controls;
using garriTra.Helpers.Tools.Extension;
using MahApps.Metro.Controls;

namespace garriTra.Plugins.Tween.Windows
{
    /// <summary>
    /// TweenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TweenWindow : MetroToolWindow
    {
        public TweenWindow()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
