/*
 * Provides a content panel whose open state is held in IsOpened, which binds two-way by default.
 * When IsOpened changes, the callback sets the slide direction of the SlideAndZoomTransition found
 * on the template's transition control. Clicking the close button writes false back into IsOpened.
 * Both template parts are optional; a missing part turns off only its own behaviour.
 */
namespace garriTra.Controls.Controls {
    using System.Windows;
    using System.Windows.Controls;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.TransitionEffects;

    /// <summary>
    /// 浮动面板
    /// </summary>
    [TemplatePart(Name="PART_CloseButton", Type=typeof(RadButton))]
    [TemplatePart(Name="PART_TransitionControl", Type=typeof(RadTransitionControl))]
    public class Flyout : ContentControl {
        /// <summary>
        /// 是否打开
        /// </summary>
        public static readonly DependencyProperty IsOpenedProperty = DependencyProperty.Register(
            nameof(IsOpened), typeof(bool), typeof(Flyout),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsOpenedPropertyChangedCallback));

        /// <summary>
        /// 头部
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(Flyout),
            new PropertyMetadata(null));

        /// <summary>
        /// 标题栏显示状态
        /// </summary>
        public static readonly DependencyProperty TitleBarVisibilityProperty = DependencyProperty.Register(
            nameof(TitleBarVisibility), typeof(Visibility), typeof(Flyout),
            new PropertyMetadata(Visibility.Visible));

        private RadButton PART_CloseButton;
        /// <summary>
        /// Taken from the transition control's Transition and cached; it is null when the template
        /// sets another kind of transition.
        /// </summary>
        private SlideAndZoomTransition SlideAndZoomTransition;
        private RadTransitionControl PART_TransitionControl;

        static Flyout() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));
        }

        /// <summary>
        /// 是否打开
        /// </summary>
        public bool IsOpened {
            get => (bool)GetValue(IsOpenedProperty);
            set => SetValue(IsOpenedProperty, value);
        }

        /// <summary>
        /// 头部
        /// </summary>
        public object Header {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// 标题栏显示状态
        /// </summary>
        public Visibility TitleBarVisibility {
            get => (Visibility)GetValue(TitleBarVisibilityProperty);
            set => SetValue(TitleBarVisibilityProperty, value);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            PART_TransitionControl = GetTemplateChild("PART_TransitionControl") as RadTransitionControl;
            // If the transition part is absent, or its transition is not a SlideAndZoomTransition,
            // this stays null and later IsOpened changes have no visual effect.
            SlideAndZoomTransition = PART_TransitionControl?.Transition as SlideAndZoomTransition;

            PART_CloseButton = GetTemplateChild("PART_CloseButton") as RadButton;
            if (PART_CloseButton != null) {
                // Removing before adding means that if the same button is found again on a
                // repeated template pass, it still carries only one handler.
                PART_CloseButton.Click -= PART_CloseButton_OnClick;
                PART_CloseButton.Click += PART_CloseButton_OnClick;
            }
        }

        private static void IsOpenedPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Flyout flyout = d as Flyout;
            if (flyout == null) {
                return;
            }

            bool isOpened = (bool)e.NewValue;
            flyout.ChangeOpenedState(isOpened);
        }

        /// <summary>
        /// Changes made before the template has been applied are ignored here. The direction is set
        /// only on a later change of IsOpened.
        /// </summary>
        private void ChangeOpenedState(bool isOpened) {
            if (PART_TransitionControl == null ||
                SlideAndZoomTransition == null) {
                return;
            }

            // Opening slides right-to-left and closing slides left-to-right, so the panel leaves
            // in the direction it came from.
            SlideAndZoomTransition.SlideDirection = isOpened
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;
        }

        private void PART_CloseButton_OnClick(object sender, RoutedEventArgs e) {
            // SetCurrentValue leaves any binding on IsOpened in place, so the two-way binding
            // carries false back to its source and the callback above runs.
            this.SetCurrentValue(IsOpenedProperty, false);
        }
    }
}
