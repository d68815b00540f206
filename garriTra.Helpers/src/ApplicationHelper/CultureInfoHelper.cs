/*
 * Keeps an application-wide culture, starting as en-US, and applies it to the process defaults and
 * the current thread on request. It can also derive a culture from PowerPoint's UI language,
 * falling back to en-US or, on error, to the invariant culture.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Logging;

using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class CultureInfoHelper
    {
        public const string DefaultLanguage = "en-US";

        /// <summary>
        /// Only SetCultureInfo changes this value, and the parameterless GetCultureInfo reads it
        /// back.
        /// </summary>
        static CultureInfo Info;
        static CultureInfoHelper()
        {
            Info = new CultureInfo(DefaultLanguage);
        }

        public static CultureInfo GetCultureInfo()
        {
            return Info;
        }

        public static CultureInfo GetCultureInfo(this Application application)
        {
            try
            {
                var lcid = application.LanguageSettings.get_LanguageID(MsoAppLanguageID.msoLanguageIDUI);

                // The first culture whose LCID equals PowerPoint's UI language ID is taken, and
                // with no match en-US is used.
                var result = CultureInfo.GetCultures(CultureTypes.AllCultures)
                             .FirstOrDefault(info => info.LCID == lcid)
                             ?? new CultureInfo(DefaultLanguage);

                return result;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Error(ex, "fail to get culture info");
                // The error path returns InvariantCulture, not en-US.
                return CultureInfo.InvariantCulture;
            }
        }

        public static void SetCultureInfo(CultureInfo cultureInfo)
        {
            Info = cultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }
    }
}
