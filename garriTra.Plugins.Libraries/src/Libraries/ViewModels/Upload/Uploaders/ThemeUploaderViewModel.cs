/*
 * Uploads presentation files as theme content. The processing is the same as for templates; only
 * the content kind differs.
 */
#region

using System.Collections.Concurrent;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Plugins.Libraries.Properties;
using MvvmCross.Logging;
using Newtonsoft.Json;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public class ThemeUploaderViewModel : CommonPresentationUploaderViewModel
    {
        public ThemeUploaderViewModel() : base(ContentKind.Theme)
        {
        }
    }
}
