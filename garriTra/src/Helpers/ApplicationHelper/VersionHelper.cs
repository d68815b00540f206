/*
 * Classifies the host as WPS or a PowerPoint release and caches the answer in a static field. Both
 * public GetVersion overloads pass a version string and the application name into the private
 * string overload. That overload returns the cached value once it is no longer Unknown. Otherwise
 * it checks WPS signatures against the name and the lowercased process product name, then parses
 * the version number against thresholds 16, 15, 14, 12 and 11.
 */
using System.Diagnostics;
using AddinExpress.MSO;
using System.Linq;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class VersionHelper
    {
        #region 版本号

        /// <summary>
        /// Shared by every caller. Once it holds anything other than Unknown, later calls return it
        /// without checking again.
        /// </summary>
        private static Version Version = Version.Unknown;

        // 使用 private readonly 数组进行版本信息的查找，避免重复创建数组
        private static readonly string[] WpsVersionSignatures = { "15.73", "14.1027", "14.1028" };

        public static Version GetVersion(this Microsoft.Office.Interop.PowerPoint.Application application) =>
            application.Version.GetVersion(application.Name);

        public static Version GetVersion(this ADXAddinModule adxAddinModule) =>
            adxAddinModule.HostVersion.GetVersion(
                ((Microsoft.Office.Interop.PowerPoint.Application)adxAddinModule.HostApplication).Name);

        // 用于判断 PowerPoint 的版本，并且对其进行分类处理
        private static Version GetVersion(this string versionText, string moduleName)
        {
            if (Version != Version.Unknown)
            {
                return Version;
            }

            try
            {
                var processName = Process.GetCurrentProcess().MainModule?.FileVersionInfo.ProductName;
                // Null when the main module or its product name is unavailable, in which case the
                // array Contains check below simply finds no match.
                var currentFileVersionInfo = processName?.ToLowerInvariant();

                // 检查是否是已知的 WPS 签名，我们只需检查一次
                if (WpsVersionSignatures.Any(s => moduleName.Contains(s)) || WpsVersionSignatures.Contains(currentFileVersionInfo))
                {
                    // A WPS match takes precedence over the numeric version text.
                    Version = Version.Wps;
                    return Version;
                }
            }
            catch (System.Exception ex)
            {
                // A failure in the WPS check is only logged, and the Office version check below
                // still runs.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"Check Wps Version Failed.");
            }

            // 执行常规 Office 版本检查，最好都封装在try 语句块中。
            try
            {
                // 将versionText转换为double，由于版本号可能有小数，所以需要是double类型
                var versionDouble = double.Parse(versionText, System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.CultureInfo.InvariantCulture);
                // 判断版本号是否大于16，如果大于16，则是PowerPoint 2016 以上
                if (versionDouble >= 16)
                {
                    // Example: "16.0" parses to 16.0 and lands here, while "15.0" falls through to
                    // the 2013 branch.
                    Version = Version.PowerPoint2016;
                }
                // 如果小于16，则需要判断是否大于15，如果大于15，则是PowerPoint 2013 以上
                else if (versionDouble >= 15)
                {
                    Version = Version.PowerPoint2013;
                }

                // 如果小于15，则需要判断是否大于14，如果大于14，则是PowerPoint 2010 以上
                else if (versionDouble >= 14)
                {
                    Version = Version.PowerPoint2010;
                }

                // 如果小于14，则需要判断是否大于12，如果大于12，则是PowerPoint 2007 以上
                else if (versionDouble >= 12)
                {
                    Version = Version.PowerPoint2007;
                }

                // 如果小于12，则需要判断是否大于11，如果大于11，则是PowerPoint 2003 以上
                else if (versionDouble >= 11)
                {
                    Version = Version.PowerPoint2003;
                }

                // A value below 11 matches no branch and leaves Version as Unknown, so the next
                // call repeats the whole check.
                return Version;
            }
            catch (System.Exception ex)
            {
                // If parsing fails, for example on empty or non-numeric text, the error is logged
                // and Unknown is returned. Later calls then retry.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"Get Version Failed.");
            }

            return Version.Unknown;
        }

        #endregion
    }
}
