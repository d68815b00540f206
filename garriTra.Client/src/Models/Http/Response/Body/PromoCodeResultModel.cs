/*
 * Promo code result that stores the response values, scales money from hundredths and builds a
 * display description from the format string.
 */
using System;
using Newtonsoft.Json;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class PromoCodeResultModel : IPromoCodeResult
    {
        private readonly string type = default;
        private readonly int duration;
        private readonly string period;
        private readonly string currency;
        private readonly double money = default;
        private readonly string stringFormat = default;
        private readonly string description = default;

        [JsonConstructor]
        public PromoCodeResultModel(string type, int duration, string period, string currency, double money, string stringFormat)
        {
            this.type = type;
            this.duration = duration;
            // money is a double, so the division happens in floating point: 250 becomes 2.5.
            this.money = money / 100;
            this.currency = currency;
            this.stringFormat = stringFormat;
            this.period = period;

            // A null or malformed format string throws here. The exception is swallowed, which
            // leaves Description null while the other properties stay set.
            try
            {
                // Placeholders {0} to {3} receive currency, the scaled Money, Duration and period,
                // so "{0}{1} off" with USD and 250 gives "USD2.5 off". Money, Duration and period
                // read fields assigned above, so this call must stay after those assignments.
                this.description = string.Format(stringFormat, currency, Money, Duration, period);
            }
            catch (Exception)
            {

            }
        }

        public string Type => type;

        public int Duration => duration;

        public string Period => period;

        public string Currency => currency;

        public double Money => money;

        public string StringFormat => stringFormat;

        public string Description => description;
    }
}
