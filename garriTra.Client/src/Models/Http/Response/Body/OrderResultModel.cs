/*
 * Order result holding a link and its OrderLinkKind, both set at construction.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class OrderResultModel : IOrderResult
    {
        private readonly string link = default;
        private readonly OrderLinkKind type = default;

        [JsonConstructor]
        public OrderResultModel(string link, OrderLinkKind type)
        {
            this.link = link;
            this.type = type;
        }

        public string Link => this.link;

        /// <summary>
        /// DefaultValue marks OrderLinkKind.None as the default for serializers that honor the
        /// attribute; it does not assign that value itself.
        /// </summary>
        [DefaultValue(OrderLinkKind.None)]
        public OrderLinkKind Type => this.type;
    }
}
