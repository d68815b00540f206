/*
 * Sign-up verification message that adds whether the protocols were agreed to the account-name
 * verification fields passed to the base.
 */
namespace garriTra.Client.Models
{
    public class SignUpVerificationCodeMessage : AccountNameVerificationCodeMessage
    {
        public SignUpVerificationCodeMessage(string username, string captcha,
            int interval, bool isProtocolsAgreed, string description) : base(username, captcha, interval, description)
        {
            IsProtocolsAgreed = isProtocolsAgreed;
        }

        public bool IsProtocolsAgreed { get; }
    }
}
