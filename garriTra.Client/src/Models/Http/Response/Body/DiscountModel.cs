/*
 * Describes a time-limited discount and builds its display text once, by filling the start and end
 * dates into the format string from the response. The raw format, both dates and the visibility
 * flag are kept as well.
 */
using System;
using System.Runtime.CompilerServices;
using garriTra.Models.Converters;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class DiscountModel : IDiscount
    {
        private readonly string _title;
        private readonly string _stringFormat;
        private readonly string _description;
        private readonly DateTime _startAt;
        private readonly DateTime _endAt;
        private readonly bool _visible;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiscountModel(string title, string stringFormat, DateTime discountStartAt, DateTime discountEndAt, bool visible)
        {
            _title = title;
            _stringFormat = stringFormat;
            _startAt = discountStartAt;
            _endAt = discountEndAt;
            _visible = visible;

            // If the format is null, malformed or names an index above 1, string.Format throws and
            // the exception is swallowed, leaving Description null instead of breaking
            // construction. Example: "{0:d} to {1:d}" fills in both dates, while "{2}" throws and
            // gives null. Dates are formatted with the current culture.
            try
            {
                _description = string.Format(stringFormat, discountStartAt, discountEndAt);
            }
            catch (Exception)
            {
            }
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _title;
        }

        public string StringFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _stringFormat;
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
        }

        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime StartAt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _startAt;
        }

        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime EndAt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _endAt;
        }

        public bool Visible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _visible;
        }
    }
}
