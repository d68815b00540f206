/*
 * Drives one bulletin popup. The view's Loaded command captures the window that holds the view and
 * places it near the bottom-right of the work area. Later commands use that captured window to
 * drag it, to close it after a handled link, or to close it after marking the bulletin read.
 * Bulletin must be assigned before OpenLinkCommand or ClosedCommand runs, because both read its
 * members. Each command is built on its first get and cached in its backing field.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Models.Bulletin;
using garriTra.Models.Plugin;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Windows;
using System.Windows.Input;

namespace garriTra.Plugins.Notification.ViewModels
{
    public class BulletinViewModel : MetroFuncDialogModel
    {
        public Action<string, string> ShowFunction;

        /// <summary>
        /// 当前窗体
        /// </summary>
        private Window _window;

        public BulletinViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
        }

        /// <summary>
        /// 加载窗体定位
        /// </summary>
        private RelayCommand<RoutedEventArgs> _loadedCommand;
        public RelayCommand<RoutedEventArgs> LoadedCommand
        {
            get
            {
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand<RoutedEventArgs>(action =>
                    {
                        // Loaded comes from the view: the window is the one that holds it.
                        var win = Window.GetWindow((DependencyObject)action.Source);
                        if (win == null)
                        {
                            return;
                        }
                        // Kept so the drag and close commands can reach the window. It stays null
                        // until Loaded has run.
                        _window = win;
                        Rect workArea = SystemParameters.WorkArea;
                        // The offsets keep a gap from the right and bottom edges. For example,
                        // with a work area ending at 1920 by 1040 and a 300 by 200 window, Left =
                        // 1920 - 300 - 71 = 1549 and Top = 1040 - 200 - 44 = 796.
                        win.Left = workArea.Right - win.Width - 71;
                        win.Top = workArea.Bottom - win.Height - 44;
                    }));
            }
        }

        /// <summary>
        /// 标题栏鼠标左键按下事件
        /// </summary>
        private RelayCommand<MouseButtonEventArgs> _mouseDownCommand;
        public RelayCommand<MouseButtonEventArgs> MouseDownCommand
        {
            get
            {
                return _mouseDownCommand
                    ?? (_mouseDownCommand = new RelayCommand<MouseButtonEventArgs>(action =>
                    {
                        // 左键拖动
                        _window?.DragMove();
                    }));
            }
        }

        /// <summary>
        /// 消息实体
        /// </summary>
        private ItemModel _bulletin;
        public ItemModel Bulletin
        {
            get { return _bulletin; }
            // MvvmLight's Set raises PropertyChanged only when the new value differs from the
            // stored one.
            set { Set(nameof(Bulletin), ref _bulletin, value); }
        }

        /// <summary>
        /// 浏览链接
        /// </summary>
        private RelayCommand _openLinkCommand;
        public RelayCommand OpenLinkCommand
        {
            get
            {
                return _openLinkCommand
                    ?? (_openLinkCommand = new RelayCommand(() =>
                    {
                        // The boolean from HandleLink decides the outcome: the popup closes only
                        // when it returns true, and otherwise stays open.
                        if (Helpers.BulletinHelper.HandleLink(this.Bulletin.Link))
                        {
                            _window.Close();
                        }
                    }));
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private RelayCommand _closedCommand;
        public RelayCommand ClosedCommand
        {
            get
            {
                return _closedCommand
                    ?? (_closedCommand = new RelayCommand(() =>
                    {
                        // Marks the bulletin as read when the popup's close button is used;
                        // Bulletin must be set before this runs. The popup is modeless, where the
                        // button's IsCancel closes nothing, so the window is closed here.
                        Host.Client.UpdateBulletinReadState(this.Bulletin.Id, true);
                        _window?.Close();
                    }));
            }
        }
    }
}
