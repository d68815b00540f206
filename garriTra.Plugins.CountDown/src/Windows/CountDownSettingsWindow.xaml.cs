/*
 * Builds the settings window's XAML-defined content in its constructor and declares no handlers or
 * state here.
 */
using System.Windows;
using garriTra.Controls.Controls;
using garriTra.Plugins.CountDown.ViewModels;
using garriTra.Plugins.CountDown.Models;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace garriTra.Plugins.CountDown.Windows
{
    /// <summary>
    /// 设置窗体交互逻辑
    /// </summary>
    public partial class CountDownSettingsWindow : MetroToolWindow
    {
        public CountDownSettingsWindow()
        {
            InitializeComponent();
        }

    }
}
