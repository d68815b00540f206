/*
 * Holds two suffixes, one named for debug and one for release.
 */
namespace garriTra.Helpers.ComHelper
{
    public static class ProgIdHelper
    {
        public const string DebugExtension = ".Beta";
        public const string ReleaseExtension = ".Public";
    }
}
