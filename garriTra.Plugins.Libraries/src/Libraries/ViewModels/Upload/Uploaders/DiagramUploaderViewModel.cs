/*
 * Uploads slides as diagram content. All slide handling is inherited, and the version argument
 * keeps its Office2007 default.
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
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public class DiagramUploaderViewModel : CommonSlideUploaderViewModel
    {
        /// <summary>
        /// Only the content kind differs from other slide uploaders.
        /// </summary>
        public DiagramUploaderViewModel() : base(ContentKind.Diagram)
        {
        }
    }
}
