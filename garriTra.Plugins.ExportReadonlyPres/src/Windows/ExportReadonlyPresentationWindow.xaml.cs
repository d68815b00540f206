/*
 * Code-behind for a tool window whose content comes entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Helpers;
using garriTra.Models;
using garriTra.Controls.Controls;

namespace garriTra.Plugins.ExportReadonlyPres.Windows
{
    public partial class ExportReadonlyPresentationWindow : MetroToolWindow
    {
        public ExportReadonlyPresentationWindow()
        {
            // Loads the window's XAML; without it, none of its declared controls appear.
            InitializeComponent();
        }
    }
}
