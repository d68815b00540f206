/*
 * Adds a username mode string to the common verification-code message, while captcha, interval and
 * description go straight to the base constructor.
 */
namespace garriTra.Client.Models
{
    public class ChangeBindingVerificationCodeMessage : CommonVerificationCodeMessage
    {
        public ChangeBindingVerificationCodeMessage(string captcha,
            int interval, string description, string usernameMode) : base(captcha, interval, description)
        {
            UsernameMode = usernameMode;
        }

        public string UsernameMode { get; }
    }
}
