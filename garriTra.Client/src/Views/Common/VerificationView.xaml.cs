/*
 * Code-behind that only initializes the XAML-defined content of this user control; it holds no
 * state or handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace garriTra.Client.Views.Common
{
    /// <summary>
    /// VerificationView.xaml 的交互逻辑
    /// </summary>
    public partial class VerificationView : UserControl
    {
        public VerificationView()
        {
            InitializeComponent();
        }
    }
}
