/*
 * Holds one serializable OfficeColor. The setter goes through MVVM Light's Set helper, which
 * raises change notification only when the value differs.
 */
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Models.OfficeColor;

namespace garriTra.Plugins.SmartDiagram.Models.Bindings
{
    [DataContract]
    public class BindingColor : ViewModelBase
    {
        private OfficeColor _Value;

        [DataMember]
        public OfficeColor Value
        {
            get { return _Value; }
            set { Set(() => Value, ref _Value, value); }
        }
    }
}
