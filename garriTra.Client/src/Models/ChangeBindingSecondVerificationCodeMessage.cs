/*
 * Extends the change-binding verification message with a target account name, passing the captcha,
 * interval, description and username mode unchanged to the base constructor.
 */
namespace garriTra.Client.Models
{
    public class ChangeBindingSecondVerificationCodeMessage : ChangeBindingVerificationCodeMessage
    {
        public ChangeBindingSecondVerificationCodeMessage(string captcha,
            int interval, string description,
            string usernameMode, string accountName) : base(captcha, interval, description, usernameMode)
        {
            AccountName = accountName;
        }

        public string AccountName { get; }
    }
}
