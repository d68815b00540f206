/*
 * Code-behind for a MetroToolWindow whose content is defined entirely in its paired XAML markup.
 */
using garriTra.Controls.Controls;
using System.Windows;

namespace garriTra.Plugins.ExportFonts.Windows
{
    /// <summary>
    /// ExportFontsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExportFontsWindow : MetroToolWindow
    {
        public ExportFontsWindow()
        {
            // Loads the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
