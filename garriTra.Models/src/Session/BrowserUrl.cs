/*
 * Kinds of browser URL; each one serves as a BrowserUrlModel's identity.
 */
namespace garriTra.Models.Session
{
    public enum BrowserUrl
    {
        Login = 0,
        Upgrade = 1,
        EditProfile = 2,
        Payment = 3,
    }
}
