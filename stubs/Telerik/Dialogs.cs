// Stand-in for Telerik's predefined dialogs (Telerik.Windows.Controls): DialogParameters, and RadAlert,
// RadConfirm and RadPrompt, the content of the window that RadWindow.Alert/Confirm/Prompt show: the
// message, a text box for a prompt, and OK (and Cancel) buttons that close the window with the result.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class DialogParameters
    {
        public object Content { get; set; }

        public object Header { get; set; }

        public object OkButtonContent { get; set; }

        public object CancelButtonContent { get; set; }

        public ContentControl Owner { get; set; }

        public Style WindowStyle { get; set; }

        public Style ContentStyle { get; set; }

        public object IconContent { get; set; }

        public DataTemplate IconTemplate { get; set; }

        public double Top { get; set; }

        public double Left { get; set; }

        public WindowStartupLocation DialogStartupLocation { get; set; } = WindowStartupLocation.CenterOwner;

        public Brush ModalBackground { get; set; }

        public Theme Theme { get; set; }

        public EventHandler<WindowClosedEventArgs> Closed { get; set; }

        public EventHandler Opened { get; set; }
    }

    public class RadAlert : ContentControl
    {
        public static readonly DependencyProperty IconTemplateProperty =
            DependencyProperty.Register(nameof(IconTemplate), typeof(DataTemplate), typeof(RadAlert), new PropertyMetadata(null));

        private const string OkTag = "OK";
        private const string CancelTag = "Cancel";
        protected const string PromptTextBoxName = "PART_PromptTextBox";

        private RadWindow _window;
        private object _okContent = "OK";
        private object _cancelContent = "Cancel";

        public RadAlert()
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClick));
        }

        public DataTemplate IconTemplate
        {
            get => (DataTemplate)GetValue(IconTemplateProperty);
            set => SetValue(IconTemplateProperty, value);
        }

        protected virtual bool HasCancelButton => false;

        protected virtual bool HasPromptTextBox => false;

        /// <summary>
        /// Takes the window that shows this content and the texts of the buttons, and builds the plain
        /// layout unless a style gave the content a template.
        /// </summary>
        public virtual void Configure(RadWindow window, DialogParameters parameters)
        {
            _window = window;
            if (parameters.OkButtonContent != null)
                _okContent = parameters.OkButtonContent;
            if (parameters.CancelButtonContent != null)
                _cancelContent = parameters.CancelButtonContent;
            if (Template == null)
                Template = BuildTemplate();
        }

        private ControlTemplate BuildTemplate()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.SetValue(MarginProperty, new Thickness(12));

            var buttons = new FrameworkElementFactory(typeof(StackPanel));
            buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
            buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            buttons.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            buttons.AppendChild(MakeButton(_okContent, OkTag, true, false));
            if (HasCancelButton)
                buttons.AppendChild(MakeButton(_cancelContent, CancelTag, false, true));
            root.AppendChild(buttons);

            if (HasPromptTextBox)
            {
                var textBox = new FrameworkElementFactory(typeof(TextBox), PromptTextBoxName);
                textBox.SetValue(DockPanel.DockProperty, Dock.Bottom);
                textBox.SetValue(MarginProperty, new Thickness(0, 8, 0, 8));
                root.AppendChild(textBox);
            }

            var icon = new FrameworkElementFactory(typeof(ContentPresenter));
            icon.SetValue(DockPanel.DockProperty, Dock.Left);
            icon.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(IconTemplateProperty));
            root.AppendChild(icon);

            var message = new FrameworkElementFactory(typeof(ContentPresenter));
            message.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            root.AppendChild(message);

            return new ControlTemplate(typeof(RadAlert)) { VisualTree = root };
        }

        private static FrameworkElementFactory MakeButton(object content, string tag, bool isDefault, bool isCancel)
        {
            var button = new FrameworkElementFactory(typeof(RadButton));
            button.SetValue(ContentControl.ContentProperty, content);
            button.SetValue(TagProperty, tag);
            button.SetValue(Button.IsDefaultProperty, isDefault);
            button.SetValue(Button.IsCancelProperty, isCancel);
            button.SetValue(MinWidthProperty, 75d);
            button.SetValue(MarginProperty, new Thickness(8, 0, 0, 0));
            return button;
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            var tag = (e.OriginalSource as FrameworkElement)?.Tag as string;
            if (_window == null || (tag != OkTag && tag != CancelTag))
                return;
            _window.DialogResult = tag == OkTag;
            if (tag == OkTag && HasPromptTextBox)
                _window.PromptResult = (GetTemplateChild(PromptTextBoxName) as TextBox)?.Text;
            _window.Close();
        }
    }

    public class RadConfirm : RadAlert
    {
        protected override bool HasCancelButton => true;
    }

    public class RadPrompt : RadAlert
    {
        protected override bool HasCancelButton => true;

        protected override bool HasPromptTextBox => true;
    }
}
