/*
 * Response type whose Response property carries a UserStatusModel.
 */
using garriTra.Models.User;

namespace garriTra.Client.HttpModels.Requests
{
    public class UserStatusResponse : NormalHttpRespone<UserStatusModel>
    {
        public override UserStatusModel Response { get; set; }
    }
}
