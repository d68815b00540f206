/*
 * Builds layered request bodies that share a captcha and a token. The abstract base holds those
 * two, the user model adds an account name, and the binding model adds a type. Each constructor
 * passes its inherited arguments up the chain, so a binding model ends up holding all four values,
 * each read-only.
 */
namespace garriTra.Client.Models.Http.Request.Body
{
    public abstract class InitialModel
    {
        private readonly string captcha = default;
        private readonly string token = default;

        /// <summary>
        /// Protected, so only derived models can supply the captcha and token.
        /// </summary>
        protected InitialModel(string captcha, string token)
        {
            this.token = token;
            this.captcha = captcha;
        }

        public string Captcha => captcha;

        public string Token => token;
    }

    public class UserInitializationModel : InitialModel
    {
        private readonly string accountName = default;


        public UserInitializationModel(string accountName, string captcha, string token)
            : base(captcha, token)
        {
            this.accountName = accountName;
        }

        public string AccountName => accountName;
    }

    public class AddBindingInitializationModel : UserInitializationModel
    {
        private readonly string type = default;


        public AddBindingInitializationModel(string accountName, string captcha, string token, string type)
            : base(accountName, captcha, token)
        {
            this.type = type;
        }

        public string Type => type;
    }
}
