/*
 * Holds one invited user's record read from JSON and raises change notifications through the MVVM
 * base class whenever a property is set. The user name is stored as received but is always read
 * back in masked form.
 */
using GalaSoft.MvvmLight;
using garriTra.Models.Converters;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Invite
{
    [DataContract]
    public class InvitedUserModel : ViewModelBase
    {
        private DateTime _time;

        private bool _isValid;

        private string _userName;

        [JsonProperty("username"), DataMember]
        public string UserName
        {
            get
            {
                var p = _userName?.IndexOf('@');
                return p > 2 ? $"{_userName[0]}{"".PadRight(p.Value - 2, '*')}{_userName[p.Value - 1]}{_userName.Substring(p.Value)}" : _userName;
            }
            set => Set(() => UserName, ref _userName, value);
        }

        /// <summary>
        /// The named converter turns the JSON timestamp into this DateTime.
        /// </summary>
        [JsonConverter(typeof(TimeStampToDateTimeConverter)), DataMember]
        public DateTime InvitedTime
        {
            get => _time;
            set => Set(() => InvitedTime, ref _time, value);
        }

        [DataMember]
        public bool IsValid
        {
            get => _isValid;
            set => Set(() => IsValid, ref _isValid, value);
        }
    }
}
