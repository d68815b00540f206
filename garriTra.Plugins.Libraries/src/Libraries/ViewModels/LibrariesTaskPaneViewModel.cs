/*
 * Libraries view model for the PowerPoint task pane hosted through Add-in Express. CloseCommand
 * closes this view model through the navigation service from IoC. RefreshView finds the task-pane
 * host for this view model and resizes its pane instances to fit minimal or normal mode. Page
 * sizes are uniform at 28 items, with templates doubled.
 */
using MvvmCross;
using MvvmCross.Commands;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System;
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
using AddinExpress.PP;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class LibrariesTaskPaneViewModel : LibrariesViewModel
    {
        /// <summary>
        /// 28 items per page for every listed kind; templates get 56.
        /// </summary>
        private static readonly Dictionary<ContentKind, int> _pageSizes = new Dictionary<ContentKind, int>
        {
            {ContentKind.Content, 28 },
            {ContentKind.Diagram, 28 },
            {ContentKind.Icon, 28 },
            { ContentKind.Image, 28 },
            {ContentKind.Table, 28 },
            { ContentKind.Template, 56 },
            {ContentKind.Theme, 28 },
            { ContentKind.Video, 28 },
        };

        private IMvxCommand _closeCommand;

        /// <summary>
        /// 退出
        /// </summary>
        public IMvxCommand CloseCommand
        {
            // Created on first access and reused. The navigation service is resolved each time the
            // command runs, not when it is created.
            get { return _closeCommand ?? (_closeCommand = new MvxAsyncCommand(async () =>
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
            })); }
        }

        protected override void RefreshView()
        {
            var view = HWndViewsHelper.GetHWndTaskPaneEx(Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>(), this)?.View;
            // If no task-pane host is found for this view model, nothing is resized.
            if (view == null)
            {
                return;
            }

            // Example: in minimal mode each pane is set to 56 wide, otherwise to 392.
            var width = IsMinimalMode ? 56 : 392;
            // OfType skips instances that are not ADXPowerPointTaskPane. Every matching instance
            // gets the same width.
            foreach (var item in view.TaskPaneInstances.OfType<ADXPowerPointTaskPane>())
            {
                item.Width = width;
            }
        }
    }
}
