/*
 * Carries the sign-up screen's backgrounds and the texts of the user and privacy protocols. There
 * is no DataContract, so Json.NET maps every public property by its own name.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace garriTra.Models.User.Signup
{
    public class SignUpInfoModel : ViewModelBase
    {
        private ObservableCollection<string> _backgrounds;

        private string _privacyProtocol;

        private string _userProtocol;

        /// <summary>
        /// Json.NET matches these parameter names to JSON keys. It assigns the fields directly, so
        /// no notifications fire.
        /// </summary>
        [JsonConstructor]
        public SignUpInfoModel(ObservableCollection<string> backgrounds, string privacyProtocol, string userProtocol)
        {
            _backgrounds = backgrounds;
            _privacyProtocol = privacyProtocol;
            _userProtocol = userProtocol;
        }

        /// <summary>
        /// The private setters are never called, so these values stay as the constructor set them.
        /// </summary>
        public string UserProtocol
        {
            get => _userProtocol;
            private set => Set(() => UserProtocol, ref _userProtocol, value);
        }

        public string PrivacyProtocol
        {
            get => _privacyProtocol;
            private set => Set(() => PrivacyProtocol, ref _privacyProtocol, value);
        }

        public ObservableCollection<string> Backgrounds
        {
            get => _backgrounds;
            private set => Set(() => Backgrounds, ref _backgrounds, value);
        }
    }
}
