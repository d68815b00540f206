/*
 * Charge result implementing IChargeResult; it turns the integer amounts in the response into
 * doubles in whole units.
 */
using Newtonsoft.Json;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ChargeResultModel : IChargeResult
    {
        private readonly string currency = default;
        private readonly double actualAmount;
        private readonly double savedAmount;
        private readonly ISubscription subscription = default;

        /// <summary>
        /// Takes the concrete SubscriptionModel so the deserializer has a type it can build, then
        /// stores it behind ISubscription.
        /// </summary>
        [JsonConstructor]
        public ChargeResultModel(string currency, int actualAmount, int savedAmount, SubscriptionModel subscription)
        {
            this.currency = currency;
            // Dividing by 100.0 forces floating-point division, so 1999 becomes 19.99; integer
            // division would give 19.
            this.actualAmount = actualAmount / 100.0;
            this.savedAmount = savedAmount / 100.0;
            this.subscription = subscription;
        }

        public string Currency => currency;

        public double ActualAmount => actualAmount;

        public double SavedAmount => savedAmount;

        public ISubscription Subscription => subscription;
    }
}
