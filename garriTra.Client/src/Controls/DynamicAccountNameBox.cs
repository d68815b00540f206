/*
 * Provides an account-name input that accepts either an email or a phone number, and shows an
 * area-code combo box beside the text box only when the input looks like a phone number. Two paths
 * keep the AccountName dependency property and the template parts in step. SyncAccountName splits
 * an incoming value into an area code and digits and pushes them into the parts. Refresh rebuilds
 * AccountName from the parts whenever the text or the selected code changes. The shared
 * _synchronizing flag stops each path from re-entering the other, and both do nothing until
 * OnApplyTemplate has found the parts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using Telerik.Windows.Controls;
using Control = System.Windows.Controls.Control;

namespace garriTra.Client.Controls
{
    /// <summary>
    /// The template must supply both named parts; if either one is missing, syncing and refreshing
    /// are skipped entirely.
    /// </summary>
    [TemplatePart(Name = "PART_AreaCodesComboBox", Type = typeof (RadComboBox))]
    [TemplatePart(Name = "PART_InputTextBox", Type = typeof (RadWatermarkTextBox))]
    public class DynamicAccountNameBox : Control
    {
        #region Declarations

        /// <summary>
        /// Binds two-way by default, so edits flow back to the bound source, and every new value is
        /// split into the parts by SyncAccountName.
        /// </summary>
        public static readonly DependencyProperty AccountNameProperty = DependencyProperty.Register(
            "AccountName", typeof (string), typeof (DynamicAccountNameBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (o, e) =>
                {
                    if (!(o is DynamicAccountNameBox box))
                        return;
                    var accountName = (e.NewValue as string);
                    box.SyncAccountName(accountName);
                }));

        /// <summary>
        /// Mode sets the watermark, and in Email mode both phone checks fail, so the input is
        /// always handled as plain text.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode", typeof (AccountNameMode), typeof (DynamicAccountNameBox), new FrameworkPropertyMetadata(AccountNameMode.Both, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (o, e) =>
                {
                    var instance = o as DynamicAccountNameBox;
                    if (instance == null)
                        return;
                    if (!(e.NewValue is AccountNameMode value))
                        return;
                    instance.OnModeChanged(value);
                }));

        /// <summary>
        /// Supplies the codes to search and the fallback DefaultItem; when it is null, no code is
        /// chosen.
        /// </summary>
        public static readonly DependencyProperty AreaCodesProperty = DependencyProperty.Register(
            "AreaCodes", typeof (IAreaCodes), typeof (DynamicAccountNameBox), new FrameworkPropertyMetadata((PropertyChangedCallback) null));

        private RadComboBox _areaCodesCombox;
        private RadWatermarkTextBox _inputTextBox;
        /// <summary>
        /// Set while either sync path is writing to the parts or to AccountName, so the change
        /// events those writes raise are ignored instead of looping back.
        /// </summary>
        private bool _synchronizing;

        #endregion

        static DynamicAccountNameBox()
        {
            // Makes WPF look up the default style keyed by this type, which supplies the template
            // holding the two parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (DynamicAccountNameBox), new FrameworkPropertyMetadata(typeof (DynamicAccountNameBox)));
        }

        #region Properties

        /// <summary>
        /// 获取/设置 AccountName
        /// </summary>
        public string AccountName
        {
            get { return (string) GetValue(AccountNameProperty); }
            set { SetValue(AccountNameProperty, value); }
        }

        /// <summary>
        /// 获取/设置 Mode
        /// </summary>
        public AccountNameMode Mode
        {
            get { return (AccountNameMode) GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// 获取/设置 AreaCodes
        /// </summary>
        public IAreaCodes AreaCodes
        {
            get { return (IAreaCodes) GetValue(AreaCodesProperty); }
            set { SetValue(AreaCodesProperty, value); }
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _inputTextBox = GetTemplateChild("PART_InputTextBox") as RadWatermarkTextBox;
            if (_inputTextBox != null)
            {
                // Unsubscribing first means a re-applied template cannot attach the handler twice
                // to the same part.
                _inputTextBox.TextChanged -= OnInputTextChanged;
                _inputTextBox.TextChanged += OnInputTextChanged;
            }

            _areaCodesCombox = GetTemplateChild("PART_AreaCodesComboBox") as RadComboBox;
            if (_areaCodesCombox != null)
            {
                // Starts hidden; the SyncAccountName call just below reveals it if the bound value
                // already has phone form.
                _areaCodesCombox.Visibility = Visibility.Collapsed;
                _areaCodesCombox.SelectionChanged -= OnAreaCodeSelectionChanged;
                _areaCodesCombox.SelectionChanged += OnAreaCodeSelectionChanged;
            }

            // Repeats the mode and value callbacks, because those return early when they fire
            // before the parts exist.
            OnModeChanged(Mode);

            SyncAccountName(AccountName);
        }

        private void OnModeChanged(AccountNameMode value)
        {
            // Returns while the template has not been applied; OnApplyTemplate calls this again
            // later.
            if (_inputTextBox == null) return;
            string watermark;
            switch (value)
            {
                case AccountNameMode.Both:
                    watermark = Properties.Resources.Account_PhoneOrEmailWatermark;
                    break;
                case AccountNameMode.Email:
                    watermark = Properties.Resources.Account_EmailWatermark;
                    break;
                case AccountNameMode.Phone:
                    watermark = Properties.Resources.Account_PhoneWatermark;
                    break;
                // Any other value clears the watermark.
                default:
                    watermark = string.Empty;
                    break;
            }
            _inputTextBox.WatermarkContent = watermark;
        }

        private void OnInputTextChanged(object sender, TextChangedEventArgs e)
        {
            Refresh();
        }

        private void OnAreaCodeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Refresh();
        }

        private bool IsPhoneNumber()
        {
            // Phone form means the whole text is five or more digits, e.g. "12345" but not "1234"
            // or "12a45", and Mode is not Email.
            return Regex.IsMatch(_inputTextBox.Text, @"^\d{5,}$") && Mode != AccountNameMode.Email;
        }

        private void SyncAccountName(string value)
        {
            // There is nothing to fill before the template is applied, and a blank value leaves
            // the current text untouched.
            if (_areaCodesCombox == null || _inputTextBox == null)
                return;
            if (string.IsNullOrWhiteSpace(value))
                return;
            if (_synchronizing)
                return;
            _synchronizing = true;

            // Accepts digits with an optional "+code-" prefix: "+86-13800000000" gives group 2
            // "+86" and group 3 "13800000000", while "13800000000" alone leaves group 2 empty.
            var match = Regex.Match(value, @"^((\+\d+)\-|)(\d+)$");
            if (match.Success && Mode != AccountNameMode.Email)
            {
                _areaCodesCombox.Visibility = Visibility.Visible;
                var code = match.Groups[2].Value;
                // Looks up the item whose Code equals the prefix; when none matches, the AreaCodes
                // default is used.
                var areaCode = AreaCodes?.Items?.FirstOrDefault(e => e.Code == code) ?? AreaCodes?.DefaultItem;
                _areaCodesCombox.SelectedItem = areaCode;
                var key = match.Groups[3].Value;
                _inputTextBox.Text = key;
                // Writes the value back in code-dash-digits form, so "138" becomes the default
                // code, a dash and "138"; the callback this raises is stopped by _synchronizing.
                AccountName = $"{areaCode?.Code}-{key}";
            }
            else
            {
                // Emails and any value in Email mode go into the text box unchanged.
                _inputTextBox.Text = value;
            }

            _synchronizing = false;
        }

        private void Refresh()
        {
            if (_areaCodesCombox == null || _inputTextBox == null)
                return;
            if (_synchronizing)
                return;
            _synchronizing = true;
            // The combo appears once the text reaches five digits and hides again as soon as the
            // text stops qualifying.
            var flag = IsPhoneNumber();
            _areaCodesCombox.Visibility = flag ? Visibility.Visible : Visibility.Collapsed;
            // The first switch to phone form picks the default code, so the result carries a
            // prefix.
            if (flag && _areaCodesCombox.SelectedItem == null && AreaCodes != null)
                _areaCodesCombox.SelectedItem = AreaCodes?.DefaultItem;
            // E.g. the text "13800000000" with the selected code "+86" yields "+86-13800000000";
            // text that is not a phone number is passed through as typed.
            var text = flag
                ? $"{(_areaCodesCombox.SelectedItem as IAreaCode)?.Code}-{_inputTextBox.Text}"
                : _inputTextBox.Text;
            // SetCurrentValue changes the value without replacing an existing binding, so the
            // two-way binding still pushes the edit to its source.
            this.SetCurrentValue(AccountNameProperty, text);
            _synchronizing = false;
        }

        #endregion
    }
}
