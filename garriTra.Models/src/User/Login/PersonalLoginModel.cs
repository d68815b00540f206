/*
 * Carries the personal login screen's backgrounds and its list of login methods. Json.NET fills it
 * through the marked constructor, and each method entry becomes a LoginMethodModel.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [DataContract]
    public class PersonalLoginModel : ViewModelBase
    {
        private ObservableCollection<string> _backgrounds;

        private ObservableCollection<LoginMethodModel> _loginMethods;

        /// <summary>
        /// Stores both lists as given. A missing JSON key leaves its list null, with no empty list
        /// put in its place.
        /// </summary>
        [JsonConstructor]
        public PersonalLoginModel(ObservableCollection<string> backgrounds, ObservableCollection<LoginMethodModel> loginMethods)
        {
            _backgrounds = backgrounds;
            _loginMethods = loginMethods;
        }

        /// <summary>
        /// Private setters mean the lists can only be replaced from inside the class.
        /// </summary>
        [DataMember]
        public ObservableCollection<LoginMethodModel> LoginMethods
        {
            get => _loginMethods;
            private set => Set(() => LoginMethods, ref _loginMethods, value);
        }

        [DataMember]
        public ObservableCollection<string> Backgrounds
        {
            get => _backgrounds;
            private set => Set(() => Backgrounds, ref _backgrounds, value);
        }
    }
}
