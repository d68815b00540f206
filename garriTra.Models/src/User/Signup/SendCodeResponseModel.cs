/*
 * An immutable response holding a code and an interval. It sets both once in the constructor and
 * has no setters.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace garriTra.Models.User.Signup
{
    public class SendCodeResponseModel : ViewModelBase
    {
        [JsonConstructor]
        public SendCodeResponseModel(string code, int interval)
        {
            this.Code = code;
            this.Interval = interval;
        }

        public string Code { get; }

        public int Interval { get; }
    }
}
