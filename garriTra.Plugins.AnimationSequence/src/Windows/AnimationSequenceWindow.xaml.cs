/*
 * Tool window derived from MetroToolWindow that Plugin passes to the host together with the main
 * view; it only loads its XAML.
 */
using garriTra.Controls.Controls;
using System.Windows.Controls;

namespace garriTra.Plugins.AnimationSequence.Windows
{
    /// <summary>
    /// AnimationSequenceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationSequenceWindow : MetroToolWindow
    {
        public AnimationSequenceWindow()
        {
            InitializeComponent();
        }
    }
}
