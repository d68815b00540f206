/*
 * Verification code message giving an interval, a captcha string and a description.
 */
namespace garriTra.Client.Models
{
    public interface ICommonVerificationCodeMessage
    {
        int Interval { get; }

        string Captcha { get; }
        string Description { get; }
    }
}
