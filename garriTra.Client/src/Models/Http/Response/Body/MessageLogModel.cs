/*
 * Two immutable JSON reply shapes: one names a host and a queue, and the other carries a list of
 * message strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class MessageModel
    {
        [JsonConstructor]
        public MessageModel(string host, string queue)
        {
            Host = host;
            Queue = queue;
        }

        public string Host { get; }
        public string Queue { get; }
    }

    public class PullMessageModel
    {
        [JsonConstructor]
        public PullMessageModel(List<string> messages)
        {
            // The list is kept as passed, not copied. A missing JSON value leaves it null.
            Messages = messages;
        }

        public List<string> Messages { get; }
    }
}
