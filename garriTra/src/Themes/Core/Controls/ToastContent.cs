/*
 * Plays a show storyboard as soon as the control is loaded, waits Duration milliseconds, then
 * plays a hide storyboard. The three dependency properties hold the two storyboards and the delay,
 * and the static constructor points the default style key at this type so a theme style supplies
 * the template. The sequence starts only once per instance because the Loaded handler removes
 * itself before starting it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace garriTra.Themes.Core.Controls
{
    public class ToastContent : ContentControl
    {
        public static readonly DependencyProperty StoryboardShowProperty;
        public static readonly DependencyProperty StoryboardHideProperty;
        public static readonly DependencyProperty DurationValueProperty;

        static ToastContent()
        {
            StoryboardShowProperty = DependencyProperty.Register(nameof(StoryboardShow), typeof(Storyboard), typeof(ToastContent), new PropertyMetadata(null));
            StoryboardHideProperty = DependencyProperty.Register(nameof(StoryboardHide), typeof(Storyboard), typeof(ToastContent), new PropertyMetadata(null));
            // Registered under the name Duration, which is the name bindings and XAML use, even
            // though the field is named DurationValueProperty.
            DurationValueProperty = DependencyProperty.Register(nameof(Duration), typeof(int), typeof(ToastContent), new PropertyMetadata(0));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToastContent), new FrameworkPropertyMetadata(typeof(ToastContent)));
        }

        public ToastContent()
        {
            Loaded += OnLoaded;
        }

        public Storyboard StoryboardShow
        {
            get
            {
                return (Storyboard)GetValue(StoryboardShowProperty);
            }
            set
            {
                SetValue(StoryboardShowProperty, value);
            }
        }

        public Storyboard StoryboardHide
        {
            get
            {
                return (Storyboard)GetValue(StoryboardHideProperty);
            }
            set
            {
                SetValue(StoryboardHideProperty, value);
            }
        }

        public int Duration
        {
            get
            {
                return (int)GetValue(DurationValueProperty);
            }
            set
            {
                SetValue(DurationValueProperty, value);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means that removing the control and adding it back to the tree
            // does not replay the toast.
            Loaded -= OnLoaded;
            DisplayAsync();
        }

        private async void DisplayAsync()
        {
            // The method is async void, so an exception escaping it would go to the dispatcher;
            // the empty catch swallows any failure, and the hide storyboard is then skipped.
            try
            {
                BeginStoryboard(StoryboardShow);
                // Duration is in milliseconds: 0 starts hiding right after showing begins, -1
                // waits forever, and other negative values throw and are swallowed.
                await System.Threading.Tasks.Task.Delay(Duration);
                BeginStoryboard(StoryboardHide);
            }
            catch (Exception)
            {
            }
        }
    }
}
