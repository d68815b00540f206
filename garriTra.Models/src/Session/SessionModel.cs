/*
 * Holds the API, web and message addresses of a session, filled by Json.NET through the marked
 * constructor from keys "api", "web" and "msg"; none can be changed from outside afterwards.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public  class SessionModel
    {
        /// <summary>
        /// Readonly, so ApiUrl is fixed once the constructor runs.
        /// </summary>
        private readonly string _apiUrl;
        /// <summary>Initializes a new instance of the <see cref="SessionModel"></see> class.</summary>
        [JsonConstructor]
        public SessionModel([JsonProperty("api")] string apiUrl, [JsonProperty("web")] string webUrl, [JsonProperty("msg")] string msgUrl)
        {
            _apiUrl = apiUrl;
            WebUrl = webUrl;
            MsgUrl = msgUrl;
        }
        // api 地址
        [JsonProperty("api")]
        public string ApiUrl
        {
            get { return _apiUrl; }
        }
        // web 域名
        [JsonProperty("web")]
        public string WebUrl { get; private set; }

        // 消息 域名
        [JsonProperty("msg")]
        public string MsgUrl { get; private set; }
    }
}
