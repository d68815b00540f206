namespace garriTra.Client.Models.Http.Request.Body
{
    /// <summary>
    /// The single-use token sent with a captcha request.
    /// </summary>
    public class TokenModel
    {
        private readonly string token;

        public TokenModel(string token)
        {
            this.token = token;
        }

        public string Token => token;
    }
}
