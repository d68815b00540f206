/*
 * Code-behind for the bulletin view that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace garriTra.Controls.Views
{
    /// <summary>
    ///     BulletinView.xaml 的交互逻辑
    /// </summary>
    public partial class BulletinView : UserControl
    {
        public BulletinView()
        {
            InitializeComponent();
        }
    }
}
