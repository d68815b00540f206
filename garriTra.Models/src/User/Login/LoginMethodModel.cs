/*
 * Describes one way to log in: an account type and a link. It has no constructor, so deserializers
 * use the default one and set the public properties.
 */
using GalaSoft.MvvmLight;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [DataContract]
    public class LoginMethodModel : ViewModelBase
    {
        private bool _isCommon;

        private string _link;

        private AccountType _type;

        [DataMember]
        public AccountType Type
        {
            get => _type;
            set => Set(() => Type, ref _type, value);
        }

        [DataMember]
        public string Link
        {
            get => _link;
            set => Set(() => Link, ref _link, value);
        }

        /// <summary>
        /// Has no DataMember, so under the DataContract opt-in it is neither read from nor written
        /// to serialized data.
        /// </summary>
        public bool IsCommon
        {
            get => _isCommon;
            set => Set(() => IsCommon, ref _isCommon, value);
        }
    }
}
