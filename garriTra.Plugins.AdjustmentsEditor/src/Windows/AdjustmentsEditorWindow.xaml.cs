/*
 * Code-behind for a tool window derived from MetroToolWindow; its constructor loads the layout
 * declared in XAML.
 */
using garriTra.Controls.Controls;
using garriTra.Plugins.AdjustmentsEditor.ViewModels;
using garriTra.Plugins.AdjustmentsEditor.ViewModels.Mains;
using garriTra.Plugins.Models;

namespace garriTra.Plugins.AdjustmentsEditor.Windows
{
    public partial class AdjustmentsEditorWindow : MetroToolWindow
    {
        public AdjustmentsEditorWindow()
        {
            // Builds the XAML-declared controls; any code that touches named elements must run
            // after this call.
            InitializeComponent();
        }
    }
}
