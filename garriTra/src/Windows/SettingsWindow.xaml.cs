/*
 * Creates a MetroWindow-derived window whose layout and behavior come entirely from its paired
 * XAML markup.
 */
using garriTra.Controls.Controls;
using System.Windows.Controls;

namespace garriTra.Windows
{
    /// <summary>
    /// SettingsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsWindow : MetroWindow
    {
        public SettingsWindow()
        {
            InitializeComponent();
        }
    }
}
