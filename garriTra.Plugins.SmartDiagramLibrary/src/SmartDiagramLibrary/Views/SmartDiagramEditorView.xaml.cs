/*
 * Code-behind for the editor view; the constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.SmartDiagramLibrary.Views
{
    /// <summary>
    /// SmartDiagramEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class SmartDiagramEditorView : UserControl
    {
        public SmartDiagramEditorView()
        {
            InitializeComponent();
        }
    }
}
