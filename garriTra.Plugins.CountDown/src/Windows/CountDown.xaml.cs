/*
 * Code-behind for the countdown window that forwards mouse events to its view model. On load it
 * takes the DataContext as a CountDownViewModel and gives the view model a reference back to this
 * window. Until then, or if the DataContext is another type, the mouse handlers do nothing.
 */
using System.Windows;
using System.Windows.Input;
using garriTra.Controls.Controls;
using garriTra.Logger;
using garriTra.Plugins.CountDown.ViewModels;

namespace garriTra.Plugins.CountDown.Windows
{
    /// <summary>
    /// Interaction logic for CountdownWindow.xaml
    /// </summary>
    public partial class CountDownWindow : MetroToolWindow
    {
        private CountDownViewModel _countDownViewModel;

        public CountDownWindow()
        {
            InitializeComponent();
        }

        private void CountdownWindow_OnLoaded(object o, RoutedEventArgs x)
        {
            // The as cast yields null for a missing or different DataContext, and the
            // null-conditional calls below rely on that.
            _countDownViewModel = DataContext as CountDownViewModel;
            if (_countDownViewModel != null)
            { _countDownViewModel.CountDownWindow = this; }

        }

        private void CountDownWindow_MouseLeave(object o, MouseEventArgs x)
        {
            _countDownViewModel?.ExecuteWindowMouseLeaveCommand();
        }

        private void CountDownWindow_MouseLeftButtonDown(object o, MouseButtonEventArgs x)
        {
            _countDownViewModel?.ExecuteDragMoveCommand();
        }

        private void CountDownViewBox_OnMouseEnter(object o, System.Windows.Input.MouseEventArgs x)
        {
            _countDownViewModel?.ExecuteStickTopMouseEnterCommand();
        }
    }
}
