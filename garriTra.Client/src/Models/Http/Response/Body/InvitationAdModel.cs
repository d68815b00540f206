/*
 * A read-only invitation advert made of a description string and a WPF color, which
 * Newtonsoft.Json creates through the constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class InvitationAdModel : IInvitationAd
    {
        [JsonConstructor]
        public InvitationAdModel(
            string description,
            System.Windows.Media.Color color)
        {
            this.description = description;
            this.color = color;
        }

        private readonly string description;
        private readonly System.Windows.Media.Color color;
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// With constructor deserialization, Newtonsoft.Json applies this property's converter to
        /// the same-named color parameter, so StringColorConverter reads the JSON value.
        /// </summary>
        [JsonConverter(typeof(garriTra.Models.Converters.StringColorConverter))]
        public System.Windows.Media.Color Color
        {
            get { return color; }
        }
    }
}
