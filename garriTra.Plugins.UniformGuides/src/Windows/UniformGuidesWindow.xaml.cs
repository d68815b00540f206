/*
 * The code-behind for the guides window only loads its XAML-defined layout through
 * InitializeComponent. All other behaviour comes from the markup and its bound view models.
 */
namespace garriTra.Plugins.UniformGuides.Windows
{
    using System.Windows;

    using MahApps.Metro.Controls.Dialogs;

    using garriTra.Controls.Controls;
    using garriTra.Plugins.UniformGuides.ViewModels;

    /// <summary>
    /// Interaction logic for UniformGuidesWindow.xaml
    /// </summary>
    public partial class UniformGuidesWindow
    {
        public UniformGuidesWindow()
        {
            this.InitializeComponent();
        }
    }
}
