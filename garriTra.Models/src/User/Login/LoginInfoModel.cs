/*
 * Combines the enterprise and personal login settings into one object. Json.NET builds it through
 * the constructor, and that in turn builds both nested models.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [DataContract]
    public class LoginInfoModel : ViewModelBase
    {
        private EnterpriseLoginModel _enterprise;

        private PersonalLoginModel _personal;

        [JsonConstructor]
        public LoginInfoModel(EnterpriseLoginModel enterprise, PersonalLoginModel personal)
        {
            _enterprise = enterprise;
            _personal = personal;
        }

        /// <summary>
        /// Only DataMember properties are serialized, because the class is marked DataContract.
        /// </summary>
        [DataMember]
        public PersonalLoginModel Personal
        {
            get => _personal;
            private set => Set(() => Personal, ref _personal, value);
        }

        [DataMember]
        public EnterpriseLoginModel Enterprise
        {
            get => _enterprise;
            private set => Set(() => Enterprise, ref _enterprise, value);
        }
    }
}
