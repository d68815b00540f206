/*
 * User profile with sex, account status, product ownership status and a nullable ProExpiration.
 */
using Newtonsoft.Json;
using System;
using garriTra.Models.Store;

namespace garriTra.Models.User
{
    public class UserModel
    {
        /// <summary>
        /// Read from and written to JSON under the key userId rather than Id.
        /// </summary>
        [JsonProperty("userId")]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Avatar { get; set; }
        public Sex Sex { get; set; }
        public UserStatus Status { get; set; }
        public ProductOwnedStatus ProStatus { get; set; }
        public DateTime? ProExpiration { get; set; }
    }
}
