/*
 * ToggleContent is a control that holds two parallel sets of display properties, one for the
 * checked state and one for the unchecked state, together with an IsChecked flag. Each set has a
 * content object, a DataTemplate, a string format and a DataTemplateSelector, all registered as
 * dependency properties so they can be bound and styled. The class only stores these values and
 * contains no logic that picks between the two sets. Because of the ContentProperty attribute,
 * child content written directly in XAML is assigned to CheckedContent, not UncheckedContent.
 */
using MahApps.Metro.ValueBoxes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace garriTra.Themes.Core.Controls
{
    /// <summary>
    /// A toggle-able content control.
    /// </summary>
    [ContentProperty(nameof(CheckedContent))]
    public class ToggleContent : Control
    {
        /// <summary>
        /// The default is the shared boxed false, so a newly created control starts unchecked and
        /// no new box is allocated for the default.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(ToggleContent), new PropertyMetadata(BooleanBoxes.FalseBox));

        /// <summary>
        /// Every content, template, format and selector property in both sets defaults to null, so
        /// a state that is never assigned has nothing set for it.
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyProperty.Register(nameof(CheckedContent), typeof(object), typeof(ToggleContent), new PropertyMetadata(null));

        public static readonly DependencyProperty CheckedTemplateProperty = DependencyProperty.Register(nameof(CheckedTemplate), typeof(DataTemplate), typeof(ToggleContent), new PropertyMetadata(null));

        public static readonly DependencyProperty CheckedStringFormatProperty = DependencyProperty .Register(nameof(CheckedStringFormat), typeof(string), typeof(ToggleContent), new PropertyMetadata(null));

        public static readonly DependencyProperty CheckedTemplateSelectorProperty = DependencyProperty.Register(nameof(CheckedTemplateSelector), typeof(DataTemplateSelector), typeof(ToggleContent), new PropertyMetadata(null));


        /// <summary>
        /// The unchecked set mirrors the checked set one for one, so any property added to one set
        /// needs a matching one in the other.
        /// </summary>
        public static readonly DependencyProperty UncheckedContentProperty = DependencyProperty.Register(nameof(UncheckedContent), typeof(object), typeof(ToggleContent), new PropertyMetadata(null));

        public static readonly DependencyProperty UncheckedTemplateProperty = DependencyProperty.Register(nameof(UncheckedTemplate), typeof(DataTemplate), typeof(ToggleContent), new PropertyMetadata(null));

        public static readonly DependencyProperty UncheckedStringFormatProperty = DependencyProperty.Register(nameof(UncheckedStringFormat), typeof(string), typeof(ToggleContent), new PropertyMetadata(null));

        public static readonly DependencyProperty UncheckedTemplateSelectorProperty = DependencyProperty.Register(nameof(UncheckedTemplateSelector), typeof(DataTemplateSelector), typeof(ToggleContent), new PropertyMetadata(null));

        static ToggleContent()
        {
            // Without this override, WPF would look up the default style for the base Control
            // type, and the theme style keyed to ToggleContent would not be applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleContent), new FrameworkPropertyMetadata(typeof(ToggleContent)));
        }
 
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            // BooleanBoxes.Box hands back cached boxed true and false instances, so repeated sets
            // do not allocate a new boxed bool each time.
            set { SetValue(IsCheckedProperty, BooleanBoxes.Box(value)); }
        }

        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        public DataTemplate CheckedTemplate
        {
            get { return (DataTemplate)GetValue(CheckedTemplateProperty); }
            set { SetValue(CheckedTemplateProperty, value); }
        }

        public string CheckedStringFormat
        {
            get { return (string)GetValue(CheckedStringFormatProperty); }
            set { SetValue(CheckedStringFormatProperty, value); }
        }

        public DataTemplateSelector CheckedTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(CheckedTemplateSelectorProperty); }
            set { SetValue(CheckedTemplateSelectorProperty, value); }
        }

        public object UncheckedContent
        {
            get { return GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        public DataTemplate UncheckedTemplate
        {
            get { return (DataTemplate)GetValue(UncheckedTemplateProperty); }
            set { SetValue(UncheckedTemplateProperty, value); }
        }

        public string UncheckedStringFormat
        {
            get { return (string)GetValue(UncheckedStringFormatProperty); }
            set { SetValue(UncheckedStringFormatProperty, value); }
        }

        public DataTemplateSelector UncheckedTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(UncheckedTemplateSelectorProperty); }
            set { SetValue(UncheckedTemplateSelectorProperty, value); }
        }
    }
}
