/*
 * Uploads slides as smart diagram content, using the same slide handling as the diagram uploader
 * but passing Office2010 instead of the default.
 */
#region

using System;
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
using Version = garriTra.Helpers.ApplicationHelper.Version;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public class SmartDiagramUploaderViewModel : CommonSlideUploaderViewModel
    {
        /// <summary>
        /// Office2010 replaces the base class's Office2007 default.
        /// </summary>
        public SmartDiagramUploaderViewModel() : base(ContentKind.SmartDiagram, Version.Office2010)
        {
        }
    }
}
