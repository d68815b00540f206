/*
 * Request-body model that passes captcha and token to InitialModel and stores a type string that
 * is read-only after construction.
 */
using Newtonsoft.Json;
using System;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class ChangeBindingInitialModel : InitialModel
    {
        public ChangeBindingInitialModel(string captcha, string token, string type) : base(captcha, token)
        {
            Type = type;
        }

        public string Type { get; }

    }
}
