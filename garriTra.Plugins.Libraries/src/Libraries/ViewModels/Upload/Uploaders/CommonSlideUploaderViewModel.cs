/*
 * Base for uploaders whose items are slides. It turns on the preload step and lets that step
 * always continue, without the selection check the shape uploader does. The Office version
 * argument defaults to Office2007.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.ShapesHelper;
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
    public abstract class CommonSlideUploaderViewModel : CommonItemUploaderViewModel<Slide>
    {
        protected CommonSlideUploaderViewModel(ContentKind kind, Version minVersion = Version.Office2007) : base(kind,
            minVersion)
        {
            // Turns on the preload step that BeforePreLoad below approves.
            IsPreLoadEnabled = true;
        }

        /// <summary>
        /// Always allows preload, even when there is no selection.
        /// </summary>
        protected override Task<bool> BeforePreLoad()
        {
            return Task.FromResult(true);
        }
    }
}
