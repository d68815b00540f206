/*
 * Holds two formatted award amounts, current and exchanged, each deserialized as a
 * ValueStringFormatModel whose constructor precomputes its display text, and exposes them
 * read-only.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class AwardsModel : IAwards
    {

        [JsonConstructor]
        public AwardsModel(
            ValueStringFormatModel current,
            ValueStringFormatModel exchanged)
        {
            this.current = current;
            this.exchanged = exchanged;
        }

        private readonly IValueStringFormat current;
        private readonly IValueStringFormat exchanged;

        public IValueStringFormat Current
        {
            get { return current; }
        }

        public IValueStringFormat Exchanged
        {
            get { return exchanged; }
        }
    }
}
