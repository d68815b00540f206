/*
 * Immutable verification code message: the constructor stores a captcha, an integer interval and a
 * description, and read-only properties return them unchanged.
 */
namespace garriTra.Client.Models
{
    public class CommonVerificationCodeMessage : ICommonVerificationCodeMessage
    {
        private readonly string _description;
        private readonly int _interval;
        private readonly string _captcha;

        public CommonVerificationCodeMessage(string captcha, int interval, string description)
        {
            _captcha = captcha;
            _interval = interval;
            _description = description;
        }

        public string Description => _description;

        public int Interval => _interval;

        public string Captcha => _captcha;
    }
}
