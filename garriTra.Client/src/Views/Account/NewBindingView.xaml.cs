/*
 * Code-behind that builds this user control from its XAML markup; apart from the
 * InitializeComponent call, it holds no behavior, events or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using garriTra.Logger;


namespace garriTra.Client.Views.Account
{
    /// <summary>
    /// NewBindingView.xaml 的交互逻辑
    /// </summary>
    public partial class NewBindingView : UserControl
    {
        public NewBindingView()
        {
            InitializeComponent();
        }
    }
}
