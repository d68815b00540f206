/*
 * Writes a binding value's percent, formatted as text, into every bound shape. The parameter class
 * holds a change-notifying, serialisable format string. Its default is read from the resource
 * manager.
 */
using System;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [DataContract]
    public class BindingItemWithTextParameter : ViewModelBase
    {
        private string _stringFormat;

        public BindingItemWithTextParameter()
        {
            _stringFormat = Properties.Resources.ResourceManager.GetString("String_0044");
        }

        [DataMember]
        public string StringFormat
        {
            get => _stringFormat;
            set => Set(() => StringFormat, ref _stringFormat, value);
        }
    }

    public class BindingItemWithText : BindingItem<BindingItemWithTextParameter>
    {
        public BindingItemWithText()
        {
            Type = BindingItemType.Text;
            ParentType = BindingGroupType.Value;
        }

        public override void PopulateValue(object value)
        {
            if (!(value is Models.Bindings.BindingValue bindingValue)) return;

            // The percent is scaled by 100 before formatting, so a PercentValue of 0.425 becomes
            // 42.5, which "{0:#.#}" shows as "42.5".
            var percentValue = bindingValue.PercentValue() * 100;

            var parameter = BindingParameter;

            // A null parameter or a bad format string throws inside this block and is discarded. A
            // failure while setting one shape's text also ends the loop, so shapes after it keep
            // their old text.
            try
            {
                // "{0:00}"格式，前面补零到2位
                // "{0:P2}"格式，与“0.00%”相同。
                // "{0:#.#}"格式，保留1位小数，如：12.4
                // "{0:00}"，      至少2位整数，前面0补充，如果有3位则正常显示
                // "{0:00.00}"，   至少2位整数(不足2位前面补0)，小数点后2位。如，12.00，05.20
                var text = string.Format(parameter.StringFormat, percentValue);
                // Every bound shape receives the same text; the shapes need a text frame.
                foreach (var shape in BindingShapes)
                {
                    shape.TextFrame.TextRange.Text = text;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
