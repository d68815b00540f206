using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace garriTra.Themes.Core.Controls.DialogWindows
{
    /// <summary>
    /// The overlay a busy indicator dialog puts over a window's dialog container: title, message,
    /// a progress bar and, when cancelable, the PART_Cancel button.
    /// </summary>
    public class BusyIndicator : Control
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(BusyIndicator), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(BusyIndicator), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyIndicator), new PropertyMetadata(true));
        public static readonly DependencyProperty IsCancelableProperty = DependencyProperty.Register(nameof(IsCancelable), typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));
        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register(nameof(IsIndeterminate), typeof(bool), typeof(BusyIndicator), new PropertyMetadata(true));
        public static readonly DependencyProperty BusyProgressProperty = DependencyProperty.Register(nameof(BusyProgress), typeof(double), typeof(BusyIndicator), new PropertyMetadata(0d));
        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(nameof(CancelCommand), typeof(ICommand), typeof(BusyIndicator), new PropertyMetadata(null, OnCancelCommandChanged));

        /// <summary>
        /// The CanExecuteChanged handler hooked on each cancel command, so it can be removed again.
        /// </summary>
        internal static readonly ConditionalWeakTable<ICommand, EventHandler> CanExecuteChangedHandlers = new ConditionalWeakTable<ICommand, EventHandler>();

        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public bool IsCancelable
        {
            get => (bool)GetValue(IsCancelableProperty);
            set => SetValue(IsCancelableProperty, value);
        }

        public bool IsIndeterminate
        {
            get => (bool)GetValue(IsIndeterminateProperty);
            set => SetValue(IsIndeterminateProperty, value);
        }

        /// <summary>
        /// Progress as a fraction from 0 to 1.
        /// </summary>
        public double BusyProgress
        {
            get => (double)GetValue(BusyProgressProperty);
            set => SetValue(BusyProgressProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        /// <summary>
        /// The indicator can be cancelled only while its cancel command can execute.
        /// </summary>
        private static void OnCancelCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var indicator = (BusyIndicator)d;
            (e.OldValue as ICommand)?.SafeRemoveCanExecuteChangedHandler();
            if (e.NewValue is ICommand command)
            {
                EventHandler handler = (_, __) => indicator.IsCancelable = command.CanExecute(null);
                CanExecuteChangedHandlers.Add(command, handler);
                command.CanExecuteChanged += handler;
            }
        }
    }

    internal static class BusyIndicatorCommandExtensions
    {
        /// <summary>
        /// Removes the handler a busy indicator hooked on the command; a command without one is
        /// left as it is.
        /// </summary>
        internal static void SafeRemoveCanExecuteChangedHandler(this ICommand command)
        {
            if (BusyIndicator.CanExecuteChangedHandlers.TryGetValue(command, out var handler))
            {
                command.CanExecuteChanged -= handler;
                BusyIndicator.CanExecuteChangedHandlers.Remove(command);
            }
        }
    }
}
