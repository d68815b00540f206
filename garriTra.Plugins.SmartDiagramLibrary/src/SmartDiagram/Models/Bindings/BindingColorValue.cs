/*
 * Groups two color bindings and one numeric binding into a single data contract. Each setter
 * raises change notification through Set. None of the three properties gets a default, so each
 * starts out null.
 */
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;

namespace garriTra.Plugins.SmartDiagram.Models.Bindings
{
    [DataContract]
    public class BindingColorValue : ViewModelBase
    {
        private BindingColor _PrimaryColor;

        [DataMember]
        public BindingColor PrimaryColor
        {
            get { return _PrimaryColor; }
            set { Set(() => PrimaryColor, ref _PrimaryColor, value); }
        }

        /// <summary>
        /// Serialized and notified exactly like PrimaryColor.
        /// </summary>
        private BindingColor _SecondaryColor;

        [DataMember]
        public BindingColor SecondaryColor
        {
            get { return _SecondaryColor; }
            set { Set(() => SecondaryColor, ref _SecondaryColor, value); }
        }

        private BindingValue _Value;

        [DataMember]
        public BindingValue Value
        {
            get { return _Value; }
            set { Set(() => Value, ref _Value, value); }
        }
    }
}
