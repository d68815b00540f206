/*
 * A single instance, built by the static constructor, holds the text "PowerPoint-" followed by the
 * registered IAddin's version, converted to ApplicationHelper.Version. The version is 0 when no
 * add-in is registered.
 */
using garriTra.Models.Plugin;
using MvvmCross;

namespace garriTra.Models.Helpers {
    public class PlatformInfosHelper {
        static PlatformInfosHelper() {
            Instance = new PlatformInfosHelper();
        }

        private PlatformInfosHelper() {
            var version = (garriTra.Helpers.ApplicationHelper.Version) (Mvx.IoCProvider.TryResolve<IAddin>(out var addin)
                ? (int) addin.Version
                : 0);
            // The version is formatted as its enum name if one is defined, and otherwise as its
            // number.
            Platform = string.Format("{0}-{1}", "PowerPoint", version);
        }

        public static PlatformInfosHelper Instance { get; }

        public string Platform { get; }
    }
}
