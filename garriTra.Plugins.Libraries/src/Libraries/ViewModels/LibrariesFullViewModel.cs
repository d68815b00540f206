/*
 * Full-size variant of the legacy libraries view model, with its own table of items per page for
 * each content kind. The table is larger than the legacy one for every listed kind; templates, for
 * example, get 60 items per page here against 24 in the legacy view.
 */
using MvvmCross.Commands;
using System.Collections.Concurrent;
using System.Collections.Generic;
using garriTra.Helpers;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Sources.Libraries;
using garriTra.Theme.Core;
using garriTra.Theme.Extensions;
using garriTra.Theme.Extensions.Dialogs;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Plugins.Libraries.Views;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using MvvmCross.Navigation;
using garriTra.Theme.Extensions.Mvx.Presenters;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class LibrariesFullViewModel : LibrariesLegacyViewModel
    {
        /// <summary>
        /// Items per page in the full view: 24 for most kinds, 12 for icons and 60 for templates.
        /// Kinds not listed have no entry, so a Dictionary indexer lookup for them would throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ContentKind, int> _pageSizes = new Dictionary<ContentKind, int>
        {
            {ContentKind.Content, 24 },
            {ContentKind.Diagram, 24 },
            { ContentKind.Icon, 12 },
            { ContentKind.Image, 24 },
            {ContentKind.Table, 24 },
            { ContentKind.Template, 60 },
            {ContentKind.Theme, 24 },
            { ContentKind.Video, 24 },
        };
    }
}
