/*
 * Carries a verification-code request for an account name together with the chosen
 * AccountNameMode, which is added on top of the base message's fields.
 */
using garriTra.Client.Controls;

namespace garriTra.Client.Models
{
    public class AccountModeVerificationCodeMessage : AccountNameVerificationCodeMessage
    {
        public AccountModeVerificationCodeMessage(string username, string captcha,
            int interval, string description, AccountNameMode accountNameMode) : base(username, captcha, interval, description)
        {
            AccountNameMode = accountNameMode;
        }

        public AccountNameMode AccountNameMode { get; }
    }
}
