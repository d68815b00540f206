/*
 * Code-behind for the guides user control; it only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Client.Welcome.Views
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
