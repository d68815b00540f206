/*
 * Specializes the shared shape uploader for vector content. The constructor passes the Vector kind
 * to the base, and the override accepts a shape by its type alone, the same pattern as the icon
 * uploader with a different type.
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
    /// Accepts only grouped shapes from the selection. Single freeforms go through the icon
    /// uploader.
    /// </summary>
    public class VectorUploaderViewModel : CommonShapeUploaderViewModel
    {
        public VectorUploaderViewModel() : base(ContentKind.Vector)
        {
        }

        protected override bool IsShapeValid(Shape item)
        {
            // A group passes whatever shapes it contains, because its members are not inspected
            // here.
            return item.Type == MsoShapeType.msoGroup;
        }
    }
}
