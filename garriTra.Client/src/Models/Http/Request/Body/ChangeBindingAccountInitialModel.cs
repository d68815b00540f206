/*
 * Request-body model whose constructor passes captcha, token and type to its base and keeps the
 * account name read-only.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class ChangeBindingAccountInitialModel : ChangeBindingInitialModel
    {
        public ChangeBindingAccountInitialModel(string captcha, string token, string type, string accountName) : base(captcha, token, type)
        {
            AccountName = accountName;
        }

        public string AccountName { get;}

    }
}
