/*
 * Builds the toolbox window and binds it to a CommonViewModel resolved from the global DryIoc
 * container before the XAML markup is loaded.
 */
using DryIoc;
using garriTra.Core.ViewModels;
using garriTra.IoC;
using garriTra.Toolbox.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Toolbox.Windows
{
    /// <summary>
    /// ToolboxWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ToolboxWindow : garriTra.Controls.Controls.MetroWindow
    {
        public ToolboxWindow()
        {
            // The DataContext is set before InitializeComponent, so bindings declared in the XAML
            // resolve against this view model as soon as they are created.
            DataContext = GlobalContainer.Instance.Resolve<CommonViewModel>();
            InitializeComponent();
        }
    }
}
