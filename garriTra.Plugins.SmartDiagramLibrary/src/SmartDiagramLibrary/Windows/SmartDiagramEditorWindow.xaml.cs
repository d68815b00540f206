/*
 * Editor tool window based on MetroToolWindow; its constructor only loads the XAML through
 * InitializeComponent.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.SmartDiagramLibrary.Windows
{
    /// <summary>
    /// SmartDiagramEditorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SmartDiagramEditorWindow : MetroToolWindow
    {
        public SmartDiagramEditorWindow()
        {
            InitializeComponent();
        }
    }
}
