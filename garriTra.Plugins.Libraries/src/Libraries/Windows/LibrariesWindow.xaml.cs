/*
 * Partial class whose constructor only loads its XAML markup, adding no behavior.
 */
namespace garriTra.Plugins.Libraries.Windows
{
    public partial class LibrariesWindow
    {
        public LibrariesWindow()
        {
            InitializeComponent();
        }
    }
}
