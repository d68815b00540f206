/*
 * Keeps a toggle button's Content and ToolTip matched to its checked state by copying
 * OnContent/OnToolTip when IsChecked is true and OffContent/OffToolTip otherwise. The copy is done
 * by TransformState, which runs once when the template is applied and again on every Checked or
 * Unchecked. On Unloaded the handlers are removed and a one-shot Loaded handler is added, so they
 * come back, with a fresh sync, if the control is loaded again.
 */
namespace garriTra.Controls.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public class OnOffToggleButton : ToggleButton
    {
        static OnOffToggleButton()
        {
            OnToolTipProperty = DependencyProperty.Register(
                nameof(OnToolTip),
                typeof(object),
                typeof(OnOffToggleButton),
                new FrameworkPropertyMetadata(default(object)));

            OffToolTipProperty = DependencyProperty.Register(
                nameof(OffToolTip),
                typeof(object),
                typeof(OnOffToggleButton),
                new FrameworkPropertyMetadata(default(object)));

            OnContentProperty = DependencyProperty.Register(
                nameof(OnContent),
                typeof(object),
                typeof(OnOffToggleButton),
                new FrameworkPropertyMetadata(default(object)));

            OffContentProperty = DependencyProperty.Register(
                nameof(OffContent),
                typeof(object),
                typeof(OnOffToggleButton),
                new FrameworkPropertyMetadata(default(object)));

            // Points the default style lookup at this type, so the control's look comes from a
            // style keyed to OnOffToggleButton rather than the plain ToggleButton style.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(OnOffToggleButton),
                new FrameworkPropertyMetadata(typeof(OnOffToggleButton)));
        }

        public static readonly DependencyProperty OnToolTipProperty;
        public static readonly DependencyProperty OffToolTipProperty;
        public static readonly DependencyProperty OnContentProperty;
        public static readonly DependencyProperty OffContentProperty;

        public object OnToolTip
        {
            get => GetValue(OnToolTipProperty);
            set => SetValue(OnToolTipProperty, value);
        }

        public object OffToolTip
        {
            get => GetValue(OffToolTipProperty);
            set => SetValue(OffToolTipProperty, value);
        }

        public object OnContent
        {
            get => GetValue(OnContentProperty);
            set => SetValue(OnContentProperty, value);
        }

        public object OffContent
        {
            get => GetValue(OffContentProperty);
            set => SetValue(OffContentProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            //温柔的写法
            AttachHandlers();
        }

        /// <summary>
        /// Each += is preceded by a -=, so running this more than once (template reapplied, or load
        /// after unload) leaves one subscription per event. TransformState runs first, so the
        /// starting IsChecked value is shown before any toggle happens.
        /// </summary>
        private void AttachHandlers()
        {
            TransformState();
            Checked -= OnChecked;
            Checked += OnChecked;
            Unchecked -= OnUnchecked;
            Unchecked += OnUnchecked;

            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Drops the toggle handlers while unloaded and arms OnLoaded; the -= before the += keeps
        /// repeated unloads from stacking Loaded handlers.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Checked -= OnChecked;
            Unchecked -= OnUnchecked;
            Unloaded -= OnUnloaded;
            Loaded -= OnLoaded;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Unsubscribes itself first so that AttachHandlers, which re-adds Unloaded, restores the
        /// attached state exactly once per reload.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            AttachHandlers();
        }

        private void OnChecked(object sender, RoutedEventArgs e) => TransformState();

        private void OnUnchecked(object sender, RoutedEventArgs e) => TransformState();

        /// <summary>
        /// 切换状态
        /// </summary>
        private void TransformState()
        {
            // Only true counts as on; false and the indeterminate null both show the Off values.
            // SetValue writes local values, so a Content or ToolTip set elsewhere is replaced on
            // each switch, and a later change to OnContent etc. appears only at the next switch,
            // since those properties have no change callback.
            if (IsChecked == true)
            {
                this.SetValue(ContentProperty, OnContent);
                this.SetValue(ToolTipProperty, OnToolTip);
            }
            else
            {
                this.SetValue(ContentProperty, OffContent);
                this.SetValue(ToolTipProperty, OffToolTip);
            }
        }
    }
}
