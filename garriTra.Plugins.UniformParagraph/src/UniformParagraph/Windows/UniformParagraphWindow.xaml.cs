/*
 * Code-behind for a tool window deriving from MetroToolWindow, adding no behaviour beyond building
 * its XAML content.
 */
using garriTra.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.UniformParagraph.Windows
{
    /// <summary>
    /// Interaction logic for UniformParagraphWindow.xaml
    /// </summary>
    public partial class UniformParagraphWindow : MetroToolWindow
    {
        public UniformParagraphWindow()
        {
            // Loads the window's XAML; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
