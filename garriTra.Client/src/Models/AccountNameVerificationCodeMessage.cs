/*
 * Verification code message that also names its account: it adds a read-only username to the
 * captcha, interval and description the base holds.
 */
namespace garriTra.Client.Models
{
    public class AccountNameVerificationCodeMessage : CommonVerificationCodeMessage
    {
        private readonly string _username;

        public AccountNameVerificationCodeMessage(string username, string captcha, int interval, string description) : base(captcha, interval, description)
        {
            _username = username;
        }

        public string Username => _username;
    }
}
