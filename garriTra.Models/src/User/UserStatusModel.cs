/*
 * Wraps a single UserModel under the User property.
 */
namespace garriTra.Models.User
{
    public class UserStatusModel
    {
        public UserModel User { get; set; }
    }
}
