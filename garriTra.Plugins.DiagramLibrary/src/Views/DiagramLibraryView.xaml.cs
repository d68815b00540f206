/*
 * Code-behind for the diagram library view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DiagramLibrary.Views
{
    public partial class DiagramLibraryView : UserControl
    {
        #region Constructors

        public DiagramLibraryView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
