/*
 * Makes a toggle button that looks up a template part named "Expander" and gives it the style held
 * in ExpanderStyle. The lookup runs when the template is applied, and a Loaded handler forces that
 * to happen. Once a part has been found, the lookup is skipped, so a later change to ExpanderStyle
 * does not restyle that part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace garriTra.Controls.Controls.TreeListView {
    [TemplatePart(Name = "Expander", Type = typeof(ToggleButton))]
    public class TreeListViewExpander : ToggleButton {
        static TreeListViewExpander() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListViewExpander), new FrameworkPropertyMetadata(typeof(TreeListViewExpander)));
        }

        ToggleButton _Expander = null;
        ToggleButton Expander { get { return _Expander; } set { _Expander = value; } }

        public static readonly DependencyProperty ExpanderStyleProperty =
            DependencyProperty.Register("ExpanderStyle", typeof(Style), typeof(TreeListViewExpander));

        public override void OnApplyTemplate() {
            // The part is looked up before the base call, so the style is already set when the
            // base template logic runs.
            FindTemplates();
            base.OnApplyTemplate();
        }

        void FindTemplates() {
            // The null check makes the lookup and the style assignment happen once per instance,
            // even though the template may be applied more than once.
            if (Expander == null) {
                Expander = (ToggleButton)Template.FindName("Expander", this);
                if (ExpanderStyle != null) {
                    Expander.Style = ExpanderStyle;
                }
            }
        }

        public Style ExpanderStyle {
            get { return (Style)GetValue(ExpanderStyleProperty); }
            set { SetValue(ExpanderStyleProperty, value); }
        }

        public TreeListViewExpander() {
            Loaded += new RoutedEventHandler(TreeListViewExpander_Loaded);
        }

        void TreeListViewExpander_Loaded(object sender, RoutedEventArgs e) {
            // ApplyTemplate builds the template if it is not built yet, which in turn runs the
            // lookup through OnApplyTemplate.
            ApplyTemplate();
        }
    }
}
