/*
 * Pairs an integer with a format string and builds the display text once, at construction, into
 * ConcatString.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ValueStringFormatModel : IValueStringFormat
    {
        [JsonConstructor]
        public ValueStringFormatModel(
            int value,
            string stringFormat)
        {
            this.value = value;
            this.stringFormat = stringFormat;

            // string.Format puts value into {0}; for example, "{0} pts" with 5 gives "5 pts". A
            // malformed format such as "{1}" or a null format throws, and the catch then stores
            // the raw format string, so null stays null.
            try
            {
                concatString = string.Format(stringFormat, value);
            }
            catch
            {
                concatString = stringFormat;
            }

        }

        private readonly int value;
        private readonly string stringFormat;
        private readonly string concatString;

        public int Value
        {
            get { return value; }
        }

        public string StringFormat
        {
            get { return stringFormat; }
        }

        public string ConcatString
        {
            get { return concatString; }
        }
    }
}
