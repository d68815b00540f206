/*
 * Contract for server replies: server time, an ErrorCode and an error message.
 */
using garriTra.Client.Models;
using Newtonsoft.Json;

namespace garriTra.Client.HttpModels
{
    public interface INormalHttpResponse
    {
        int ServerTime { get; set; }
        ErrorCode Errno { get; set; }
        string Error { get; set; }
    }
}
