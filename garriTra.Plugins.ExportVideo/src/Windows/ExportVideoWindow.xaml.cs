/*
 * Code-behind for the export video tool window; the constructor just builds the XAML-defined
 * content.
 */
using garriTra.Controls.Controls;
using System.Runtime.CompilerServices;

namespace garriTra.Plugins.ExportVideo.Windows
{
    public partial class ExportVideoWindow : MetroToolWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportVideoWindow()
        {
            InitializeComponent();
        }
    }
}
