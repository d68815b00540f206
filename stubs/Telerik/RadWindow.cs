// Stand-in for Telerik's RadWindow (Telerik.Windows.Controls): a headered content control that is shown
// in a plain WPF window of its own; its place, size, state and owner go to that window, and closing it
// raises Closing (cancelable) and then Closed with the dialog result.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }

        public string PromptResult { get; set; }
    }

    public class RadWindow : HeaderedContentControl
    {
        public static readonly DependencyProperty LeftProperty = HostProperty(nameof(Left), typeof(double), 0d);
        public static readonly DependencyProperty TopProperty = HostProperty(nameof(Top), typeof(double), 0d);
        public static readonly DependencyProperty ResizeModeProperty = HostProperty(nameof(ResizeMode), typeof(ResizeMode), ResizeMode.CanResize);
        public static readonly DependencyProperty WindowStateProperty = HostProperty(nameof(WindowState), typeof(WindowState), WindowState.Normal);
        public static readonly DependencyProperty WindowStartupLocationProperty = HostProperty(nameof(WindowStartupLocation), typeof(WindowStartupLocation), WindowStartupLocation.Manual);
        public static readonly DependencyProperty SizeToContentProperty = HostProperty(nameof(SizeToContent), typeof(SizeToContent), SizeToContent.WidthAndHeight);
        public static readonly DependencyProperty IconProperty = HostProperty(nameof(Icon), typeof(object), null);
        public static readonly DependencyProperty HideMinimizeButtonProperty = HostProperty(nameof(HideMinimizeButton), typeof(bool), false);
        public static readonly DependencyProperty HideMaximizeButtonProperty = HostProperty(nameof(HideMaximizeButton), typeof(bool), false);
        public static readonly DependencyProperty TopmostProperty = HostProperty(nameof(Topmost), typeof(bool), false);
        public static readonly DependencyProperty ShowInTaskbarProperty = HostProperty(nameof(ShowInTaskbar), typeof(bool), true);

        public static readonly DependencyProperty ModalBackgroundProperty =
            DependencyProperty.Register(nameof(ModalBackground), typeof(Brush), typeof(RadWindow), new PropertyMetadata(null));

        private Window _host;

        public event EventHandler<WindowClosedEventArgs> Closed;

        public event CancelEventHandler Closing;

        public double Left { get => (double)GetValue(LeftProperty); set => SetValue(LeftProperty, value); }

        public double Top { get => (double)GetValue(TopProperty); set => SetValue(TopProperty, value); }

        public ResizeMode ResizeMode { get => (ResizeMode)GetValue(ResizeModeProperty); set => SetValue(ResizeModeProperty, value); }

        public WindowState WindowState { get => (WindowState)GetValue(WindowStateProperty); set => SetValue(WindowStateProperty, value); }

        public WindowStartupLocation WindowStartupLocation
        {
            get => (WindowStartupLocation)GetValue(WindowStartupLocationProperty);
            set => SetValue(WindowStartupLocationProperty, value);
        }

        public SizeToContent SizeToContent { get => (SizeToContent)GetValue(SizeToContentProperty); set => SetValue(SizeToContentProperty, value); }

        public object Icon { get => GetValue(IconProperty); set => SetValue(IconProperty, value); }

        public bool HideMinimizeButton { get => (bool)GetValue(HideMinimizeButtonProperty); set => SetValue(HideMinimizeButtonProperty, value); }

        public bool HideMaximizeButton { get => (bool)GetValue(HideMaximizeButtonProperty); set => SetValue(HideMaximizeButtonProperty, value); }

        public bool Topmost { get => (bool)GetValue(TopmostProperty); set => SetValue(TopmostProperty, value); }

        public bool ShowInTaskbar { get => (bool)GetValue(ShowInTaskbarProperty); set => SetValue(ShowInTaskbarProperty, value); }

        public Brush ModalBackground { get => (Brush)GetValue(ModalBackgroundProperty); set => SetValue(ModalBackgroundProperty, value); }

        /// <summary>The control whose window owns this one.</summary>
        public ContentControl Owner { get; set; }

        public bool? DialogResult { get; set; }

        /// <summary>The text entered in a prompt.</summary>
        public string PromptResult { get; set; }

        public void Show() => CreateHost().Show();

        public void ShowDialog() => CreateHost().ShowDialog();

        public void Close() => _host?.Close();

        public static void Alert(DialogParameters dialogParameters) => ShowPredefined(new RadAlert(), dialogParameters);

        public static void Confirm(DialogParameters dialogParameters) => ShowPredefined(new RadConfirm(), dialogParameters);

        public static void Prompt(DialogParameters dialogParameters) => ShowPredefined(new RadPrompt(), dialogParameters);

        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
        }

        protected virtual void OnClosed(WindowClosedEventArgs e)
        {
            Closed?.Invoke(this, e);
        }

        private static void ShowPredefined(RadAlert content, DialogParameters parameters)
        {
            content.Content = parameters.Content;
            if (parameters.IconTemplate != null)
                content.IconTemplate = parameters.IconTemplate;
            var window = new RadWindow
            {
                Header = parameters.Header ?? string.Empty,
                Content = content,
                Top = parameters.Top,
                Left = parameters.Left,
                Icon = parameters.IconContent,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = parameters.DialogStartupLocation
            };
            if (parameters.ModalBackground != null)
                window.ModalBackground = parameters.ModalBackground;
            if (parameters.Theme != null)
            {
                StyleManager.SetTheme(content, parameters.Theme);
                StyleManager.SetTheme(window, parameters.Theme);
            }
            if (parameters.WindowStyle != null)
                window.Style = parameters.WindowStyle;
            if (parameters.ContentStyle != null)
                content.Style = parameters.ContentStyle;
            if (parameters.Owner != null)
                window.Owner = parameters.Owner;
            content.Configure(window, parameters);
            if (parameters.Closed != null)
                window.Closed += parameters.Closed;
            parameters.Opened?.Invoke(window, EventArgs.Empty);
            window.ShowDialog();
        }

        private static DependencyProperty HostProperty(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(RadWindow),
                new PropertyMetadata(defaultValue, (d, e) => ((RadWindow)d).UpdateHost()));
        }

        private Window CreateHost()
        {
            if (_host != null)
                return _host;
            _host = new Window { Content = this };
            UpdateHost();
            _host.WindowStartupLocation = WindowStartupLocation;
            var owner = Owner as Window ?? (Owner != null ? Window.GetWindow(Owner) : null);
            if (owner != null && owner != _host)
                _host.Owner = owner;
            else if (WindowStartupLocation == WindowStartupLocation.CenterOwner)
                _host.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _host.Closing += (s, e) => OnClosing(e);
            _host.Closed += (s, e) =>
            {
                _host.Content = null;
                _host = null;
                OnClosed(new WindowClosedEventArgs { DialogResult = DialogResult, PromptResult = PromptResult });
            };
            return _host;
        }

        private void UpdateHost()
        {
            if (_host == null)
                return;
            _host.Title = Header?.ToString() ?? string.Empty;
            _host.Left = Left;
            _host.Top = Top;
            _host.ResizeMode = ResizeMode;
            _host.WindowState = WindowState;
            _host.SizeToContent = SizeToContent;
            _host.Topmost = Topmost;
            _host.ShowInTaskbar = ShowInTaskbar;
            if (Icon is ImageSource icon)
                _host.Icon = icon;
        }

        protected override void OnHeaderChanged(object oldHeader, object newHeader)
        {
            base.OnHeaderChanged(oldHeader, newHeader);
            UpdateHost();
        }
    }
}
