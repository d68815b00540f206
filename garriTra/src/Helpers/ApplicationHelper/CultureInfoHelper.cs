/*
 * Supplies cultures for the add-in: one fixed en-US instance kept in a static field, or the
 * culture matching PowerPoint's user-interface language. The current culture is the fallback
 * whenever no culture matches or reading the language throws.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    /// <summary>
    /// 文化信息扩展方法
    /// </summary>
    public static class CultureInfoHelper
    {
        public const string DefaultLanguage = "en-US";

        /// <summary>
        /// Built once from DefaultLanguage; GetCultureInfo() returns this same instance on every
        /// call.
        /// </summary>
        static CultureInfo Info = new CultureInfo(DefaultLanguage);

        public static CultureInfo GetCultureInfo()
        {
            return Info;
        }

        /// <summary>
        /// 获取当前PowerPoint的文化信息
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public static CultureInfo GetCultureInfo(this Application application)
        {
            try
            {
                int languageId = application.LanguageSettings.LanguageID[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI];
                // Searches every known culture for one whose LCID equals the UI language ID.
                // FirstOrDefault gives null when none matches, and the ?? turns that into the
                // current culture.
                return CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(info => info.LCID == languageId)
                       ?? CultureInfo.CurrentCulture;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "CultureInfoHelper: GetCultureInfo");
                return CultureInfo.CurrentCulture;
            }
        }
    }
}
