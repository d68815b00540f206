/*
 * Invite states with explicit values 0 to 3, NotStart first.
 */
namespace garriTra.Models.User.Invite
{
    public enum InviteStatus
    {
        NotStart = 0,
        InProgress=1,
        Completed = 2,
        Exchanged= 3
    }
}
