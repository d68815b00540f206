/*
 * Deserialized payload that holds one integer id, set once through the JSON constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class NotificationWithdrawalData
    {

        private readonly int _id;

        [JsonConstructor]
        public NotificationWithdrawalData(int id)
        {
            this._id = id;
        }

        public int Id => this._id;

    }

}
