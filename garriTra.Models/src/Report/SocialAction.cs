/*
 * Social actions passed to ITracker.TrackSocial; Login is the zero default.
 */
namespace garriTra.Models.Report
{
    public enum SocialAction
    {
        Login,
        Logout,
        Kickoff,
        Share,
        Signup,
        Like
    }
}
