/*
 * Specializes the shared shape uploader for icon content by passing the Icon kind to the base
 * constructor and overriding the shape check with a single type comparison.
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

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    /// <summary>
    /// Accepts only freeform shapes from the selection. Pictures, groups and every other shape type
    /// are skipped.
    /// </summary>
    public class IconUploaderViewModel : CommonShapeUploaderViewModel
    {
        public IconUploaderViewModel() : base(ContentKind.Icon)
        {
        }

        protected override bool IsShapeValid(Shape item)
        {
            // Only the Type property is compared with msoFreeform, so a group made of freeforms
            // fails this check because its own type is msoGroup.
            return item.Type == MsoShapeType.msoFreeform;
        }
    }
}
