/*
 * Code-behind for a MetroToolWindow subclass that only loads its XAML-defined content when
 * constructed.
 */
namespace garriTra.Plugins.UniformColor.Windows
{
    using garriTra.Controls.Controls;

    /// <summary>
    /// UniformColorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UniformColorWindow : MetroToolWindow
    {
        public UniformColorWindow()
        {
            InitializeComponent();
        }
    }
}
