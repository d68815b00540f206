/*
 * Exposes one shared MvvmCross command, created on first access, whose string parameter is passed
 * to UrlHelper.OpenUrl.
 */
using garriTra.Helpers.WebHelper;
using garriTra.Helpers.SlideHelper;
using MvvmCross.Commands;

namespace garriTra.Helpers.WebHelper
{
    public static class UrlCommand
    {
        private static IMvxCommand<string> _openUrlCommand;
        
        public static IMvxCommand<string> OpenUrlCommand =>
            _openUrlCommand ??= new MvxCommand<string>(OpenUrlCommandImplement);

        private static void OpenUrlCommandImplement(string url)
        {
            UrlHelper.OpenUrl(url);
        }
        
    }
}
