/*
 * Carries the enterprise login screen's advertisement text and background list. Json.NET fills it
 * through the marked constructor. DataContractSerializer instead writes the DataMember properties
 * and does not run constructors.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Login
{
    [DataContract]
    public class EnterpriseLoginModel : ViewModelBase
    {
        private string _advertisement;

        private ObservableCollection<string> _backgrounds;

        /// <summary>
        /// Parameter names must match the JSON keys so Json.NET can pass each value in.
        /// </summary>
        [JsonConstructor]
        public EnterpriseLoginModel(string advertisement, ObservableCollection<string> backgrounds)
        {
            _advertisement = advertisement;
            _backgrounds = backgrounds;
        }

        [DataMember]
        public string Advertisement
        {
            get => _advertisement;
            private set => Set(() => Advertisement, ref _advertisement, value);
        }

        [DataMember]
        public ObservableCollection<string> Backgrounds
        {
            get => _backgrounds;
            private set => Set(() => Backgrounds, ref _backgrounds, value);
        }
    }
}
