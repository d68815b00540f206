/*
 * Plain WPF user control whose only code loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Views
{
    /// <summary>
    /// GuidesView.xaml 的交互逻辑
    /// </summary>
    public partial class GuidesView : UserControl
    {
        public GuidesView()
        {
            InitializeComponent();
        }
    }
}
