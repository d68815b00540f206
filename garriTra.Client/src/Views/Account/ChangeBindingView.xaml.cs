/*
 * Code-behind for a user control that only loads its XAML-defined content through
 * InitializeComponent and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace garriTra.Client.Views.Account
{
    /// <summary>
    /// ChangeBindingView.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeBindingView : UserControl
    {
        public ChangeBindingView()
        {
            InitializeComponent();
        }
    }
}
