/*
 * Binding states; None is the zero default.
 */
namespace garriTra.Models.User.Info
{
    public enum BindingStatus
    {
        None,
        Normal,
        Locked
    }
}
