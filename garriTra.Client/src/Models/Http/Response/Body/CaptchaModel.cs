/*
 * Wraps the captcha from a response body as a base64 icon. The constructor sets it once and a
 * read-only getter exposes it.
 */
using System.Runtime.CompilerServices;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class CaptchaModel
    {
        private readonly IBase64Icon _captcha;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CaptchaModel(Base64IconModel captcha)
        {
            _captcha = captcha;
        }

        public IBase64Icon Captcha
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _captcha;
        }
    }
}
