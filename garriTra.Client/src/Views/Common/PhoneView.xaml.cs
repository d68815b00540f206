/*
 * Phone number input control: a combo box picks an area code and a text box takes the number, and
 * any change to either runs DetailUserName to publish the typed digits through the UserName
 * dependency property. The text box is filtered in place so it keeps only digits. Watermark and
 * AreaCodes are plain dependency properties for the XAML to bind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using garriTra.Client.Models;

namespace garriTra.Client.Views.Common
{
    /// <summary>
    /// PhoneView.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneView : UserControl
    {
        public PhoneView()
        {
            InitializeComponent();
            // The default selection is set before the handlers are attached, so this first choice
            // does not run DetailUserName.
            AreaCodeComboBox.SelectedValue = AreaCode.China;
            AreaCodeComboBox.SelectionChanged += (e, o) => DetailUserName();
            PhoneTextBox.TextChanged += (e, o) =>
            {
                var text = PhoneTextBox.Text;
                // Strips every non-digit, e.g. "138 0013-8000" becomes "13800138000"; writing it
                // back raises TextChanged again, and that nested pass finds nothing to remove.
                var result = new Regex("[^0-9]").Replace(text, "");
                PhoneTextBox.Text = result;
                DetailUserName();
            };
        }
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public IEnumerable AreaCodes
        {
            get { return (IEnumerable)GetValue(AreaCodesProperty); }
            set { SetValue(AreaCodesProperty, value); }
        }

        private void DetailUserName()
        {
            var value = this.AreaCodeComboBox.SelectedValue;
            if (value == null) return;

            var areaCode = (AreaCode)value;
            var phoneNumber = this.PhoneTextBox.Text;
            // SetCurrentValue keeps any binding on UserName alive instead of overwriting it with a
            // local value; the value is the digits alone, without the area code.
            this.SetCurrentValue(UserNameProperty, $"{phoneNumber}");
        }

        public static readonly DependencyProperty UserNameProperty =
           DependencyProperty.Register("UserName", typeof(string), typeof(PhoneView), new PropertyMetadata(null));

        public static readonly DependencyProperty WatermarkProperty =
          DependencyProperty.Register("Watermark", typeof(string), typeof(PhoneView), new PropertyMetadata(null));

        public static readonly DependencyProperty AreaCodesProperty =
            DependencyProperty.Register("AreaCodes", typeof(IEnumerable), typeof(PhoneView), new PropertyMetadata(null));

    }
}
