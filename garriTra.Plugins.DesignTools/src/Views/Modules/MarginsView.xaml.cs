/*
 * Code-behind that only loads the XAML layout of the margins editor.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.DesignTools.Views.Modules
{
    /// <summary>
    /// MarginsView.xaml 的交互逻辑
    /// </summary>
    public partial class MarginsView : UserControl
    {
        public MarginsView()
        {
            this.InitializeComponent();
        }
    }
}
