/*
 * Legacy libraries view model, which extends the flow view model with smaller page sizes per
 * content kind. Its protected constructor passes the client, navigation service, presenter,
 * page-size table and pagination flag to the base unchanged. Pagination is off unless a caller
 * asks for it.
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
    public class LibrariesLegacyViewModel : LibrariesFlowViewModel
    {
        /// <summary>
        /// Items per page in the legacy view: 10 for most kinds, 5 for icons and 24 for templates.
        /// Every value is below the matching one in the full view.
        /// </summary>
        private static readonly Dictionary<ContentKind, int> _pageSizes = new Dictionary<ContentKind, int>
        {
            {ContentKind.Content, 10 },
            {ContentKind.Diagram, 10 },
            { ContentKind.Icon, 5 },
            { ContentKind.Image, 10 },
            {ContentKind.Table, 10 },
            { ContentKind.Template, 24 },
            {ContentKind.Theme, 10 },
            { ContentKind.Video, 10 },
        };

        /// <summary>
        /// Protected, so only this type and its subclasses can call it. isPagination defaults to
        /// false.
        /// </summary>
        protected LibrariesLegacyViewModel(IClient client, IMvxNavigationService navigation, IMetroMvxWpfViewPresenter presenter, Dictionary<ContentKind, int> pageSizes, bool isPagination = false)
            : base(client, navigation, presenter, pageSizes, isPagination)
        {
        }
    }
}
