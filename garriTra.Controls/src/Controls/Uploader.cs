/*
 * A templated control whose only property, LoadDataTemplate, holds a DataTemplate for its style's
 * template to use; the default style is keyed to this type.
 */
using System.Windows;

using System.Windows.Controls;

namespace garriTra.Controls.Controls
{
    public class Uploader : Control
    {
        public static readonly DependencyProperty LoadDataTemplateProperty =
            DependencyProperty.Register(nameof(LoadDataTemplate), typeof(DataTemplate), typeof(Uploader), new PropertyMetadata());

        static Uploader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Uploader), new FrameworkPropertyMetadata(typeof(Uploader)));
        }

        public DataTemplate LoadDataTemplate
        {
            get => (DataTemplate)GetValue(LoadDataTemplateProperty);
            set => SetValue(LoadDataTemplateProperty, value);
        }
    }
}
