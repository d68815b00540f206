/*
 * A RadBusyIndicator with three extra dependency properties for cancellation, IsCancelable,
 * CancelContent and CancelContentTemplate, and its own default style key. After the template is
 * applied, it exposes the template's cancel button through the CancelButton property. This class
 * only stores the three properties; any use of them happens outside the code shown here.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Telerik.Windows.Controls;

namespace garriTra.Controls.Controls
{
    [TemplatePart(Name = CancelButtonName, Type = typeof(RadButton))]
    public class MetroBusyIndicator : RadBusyIndicator
    {
        public const string CancelButtonName = "CancelButton";

        static MetroBusyIndicator()
        {
            // BindsTwoWayByDefault makes a binding on IsCancelable two-way unless the binding says
            // otherwise.
            IsCancelableProperty = DependencyProperty.Register("IsCancelable", typeof(bool), typeof(MetroBusyIndicator), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CancelContentProperty = DependencyProperty.Register("CancelContent", typeof(object), typeof(MetroBusyIndicator), new PropertyMetadata(null));
            CancelContentTemplateProperty = DependencyProperty.Register("CancelContentTemplate", typeof(DataTemplate), typeof(MetroBusyIndicator), new PropertyMetadata(null));
            // Points the default style lookup at this type, so the indicator uses its own style
            // instead of the base RadBusyIndicator style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroBusyIndicator), new FrameworkPropertyMetadata(typeof(MetroBusyIndicator)));
        }

        public static readonly DependencyProperty IsCancelableProperty;
        public static readonly DependencyProperty CancelContentProperty;
        public static readonly DependencyProperty CancelContentTemplateProperty;

        /// <summary>
        /// Null until a template containing a RadButton named CancelButton is applied.
        /// </summary>
        public RadButton CancelButton { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]
            private set; }

        public object CancelContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(CancelContentProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CancelContentProperty, value); }
        }

        public DataTemplate CancelContentTemplate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DataTemplate)GetValue(CancelContentTemplateProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CancelContentTemplateProperty, value); }
        }

        public bool IsCancelable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsCancelableProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(IsCancelableProperty, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            RadButton cancelButton = GetTemplateChild(CancelButtonName) as RadButton;
            // If a later template has no such button, the previous CancelButton value is kept
            // rather than cleared.
            if (cancelButton != null)
            {
                CancelButton = cancelButton;
            }
        }
    }
}
