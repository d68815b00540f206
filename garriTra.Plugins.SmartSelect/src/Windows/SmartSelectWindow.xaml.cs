/*
 * Code-behind for the tool window; the constructor only loads the layout defined in XAML through
 * InitializeComponent.
 */
using System.Windows;
using garriTra.Controls.Controls;

namespace garriTra.Plugins.SmartSelect.Windows
{
    /// <summary>
    /// SmartSelectWindow.xaml 的互動邏輯
    /// </summary>
    public partial class SmartSelectWindow : MetroToolWindow
    {
        public SmartSelectWindow()
        {
            InitializeComponent();
        }
    }
}
