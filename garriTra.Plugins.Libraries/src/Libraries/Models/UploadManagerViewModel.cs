/*
 * A paged list of uploads of one content kind that can be refreshed, extended by scrolling,
 * deleted or saved in bulk, and that runs user actions through the client. RefreshItems is the
 * single loader: it fetches one page, either replacing or appending to Uploads, and recomputes
 * PageCount, the empty and no-more content. Initialization, the refresh command, scroll paging and
 * deletion all call it. The scroll handler only works once the container's Loaded command has
 * found the ScrollViewer, and the isLoadingListview flag keeps scroll-driven loads from
 * overlapping.
 */
using garriTra.Helpers;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Models
{
    public abstract class UploadManagerViewModel : UploadItemViewModel
    {
        #region Event Handlers

        private IMvxCommand<IAction> handleActionCommand;
        public IMvxCommand<IAction> HandleActionCommand => handleActionCommand ?? (handleActionCommand = new MvxAsyncCommand<IAction>(async e =>
        {
            // Tracking below runs once Try has returned, whether or not the action succeeded.
            await MetroMvxViewModelHelper.Try(this, async () =>
            {
                await Client.HandleAction(e);
            }, "fail to handle action");

            Client?.Tracker?.TrackEvent(garriTra.Models.Report.EventCategory.Action, e.Type.ToString(), e.Data.ToString());
        }));

        /// <summary>
        /// Each selected upload is deleted on its own, so one failure does not stop the rest; its
        /// exception is collected and all messages are shown together at the end.
        /// </summary>
        protected override async Task DeleteSelectedUploads()
        {
            var exceptions = new List<Exception>();
            var removed = false;
            await MetroMvxViewModelHelper.Try(this, async controller =>
            {
                controller.SetCancelable();

                var uploads = SelectedUploads;
                var uploadsCount = uploads.Count;
                for (var index = 0; index < uploadsCount; index++)
                {
                    // Cancellation is checked only between uploads, so a delete already in flight
                    // finishes first.
                    if (controller.IsCanceled)
                    {
                        break;
                    }
                    var upload = uploads[index];

                    try
                    {
                        if (await Client.DeleteUpload(upload.UniqueId, Kind, CancellationTokenSource.Token))
                        {
                            removed = true;
                            Uploads.Remove(upload);
                        }
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }

                    // Progress counts attempts, not successes: with 4 uploads it reports 0.25,
                    // 0.5, 0.75 and 1 even if some fail.
                    controller.SetProgress((index + 1d) / uploadsCount);
                }

                // An emptied list waits one second and then reloads the first page, so the view
                // does not stay blank while more pages exist.
                if (Uploads.Count == 0)
                {
                    await Task.Delay(1000);

                    await RefreshItems(true);
                }
            }, "fail to delete uploads");

            // The success toast needs both no errors and at least one confirmed removal; a run
            // where the client returned false for every upload shows nothing.
            if (exceptions.Count == 0 && removed)
            {
                await this.ShowToastAsyncEx(Resources.Uploader_DeleteSuccessfully, 3000);
            }

            if (exceptions.Count > 0)
            {
                await this.ShowMessageAsyncEx(garriTra.Theme.Extensions.Properties.Resources.Error, 
                    string.Join("\n", exceptions.Select(exception => exception.Message)));
            }
        }

        protected override async Task SaveSelectedUploads()
        {
            // The base save runs first, then each selected upload is sent to the client one after
            // another.
            await base.SaveSelectedUploads();

            foreach (var upload in SelectedUploads)
            {
                await Client.UpdateUpload(upload, Kind, CancellationTokenSource.Token);
            }
        }

        private int pageIndex;

        /// <summary>
        /// Values outside 1..PageCount are silently dropped, so while PageCount is still 0 the
        /// index keeps its current value.
        /// </summary>
        public int PageIndex
        {
            get => pageIndex;
            set
            {
                if (value >= 1 && value <= PageCount)
                {
                    SetProperty(ref pageIndex, value);
                }
            }
        }

        protected int PageSize { get; set; }

        private int pageCount;

        public int PageCount
        {
            get => pageCount;
            private set => SetProperty(ref pageCount, value);
        }

        public async Task RefreshItems(bool reset = false)
        {
            if (SelectedSpaceId == null)
            {
                return;
            }

            // The page fetched is computed from this local index, not from PageIndex, because the
            // setter above may reject the assignment.
            var index = reset ? 1 : PageIndex + 1;
            PageIndex = index;
            var skip = (index - 1) * PageSize;
            var take = PageSize;

            var uploads = await Client.GetUploads(SelectedSpaceId, Kind, skip, take);
            var uploadModels = uploads?.Items?.Select(upload => new UploadModel(upload));
            if (uploadModels != null)
            {
                if (reset)
                {
                    Uploads.Clear();
                }
                Uploads.AddRange(uploadModels);
            }

            var total = uploads?.Total ?? 0;
            var viewTotal = uploads?.ViewTotal ?? 0;
            // Totals are capped at the view total, or at 5000 when none is given: total 230 with
            // no view total and PageSize 20 gives 230, then Ceiling(11.5) = 12 pages; total 9000
            // gives 5000, that is 250 pages.
            var realTotal = Math.Min(total, viewTotal > 0 ? viewTotal : 5000);

            PageCount = (int)Math.Ceiling(realTotal / (double)PageSize);
            EmptyContent = uploads?.Empty;
            NoMoreContent = uploads?.NoMore;
        }

        #endregion

        #region Upload scroll container(Optional)

        private int isLoadingListview = 0;
        private ItemsControl itemsControl;
        private ScrollViewer uploadScrollViewer;
        private IMvxCommand<RoutedEventArgs> uploadLoadedEvent;

        public IMvxCommand<RoutedEventArgs> UploadsContainerLoadedCommand => uploadLoadedEvent ?? (uploadLoadedEvent = new MvxCommand<RoutedEventArgs>(e =>
        {
            itemsControl = e.Source as ItemsControl;
            uploadScrollViewer = TreeHelper.FindChild<ScrollViewer>(itemsControl, null);
            if (uploadScrollViewer == null)
            {
                return;
            }

            // Removing before adding keeps a single handler when Loaded fires more than once.
            uploadScrollViewer.ScrollChanged -= UploadScrollViewer_ScrollChanged;
            uploadScrollViewer.ScrollChanged += UploadScrollViewer_ScrollChanged;
        }));

        private IMvxCommand refreshUploadsCommand;
        public IMvxCommand RefreshItemsCommand => refreshUploadsCommand ?? (refreshUploadsCommand = new MvxAsyncCommand(async () =>
        {
            await MetroMvxViewModelHelper.Try(this, async () =>
            {
                await RefreshItems(true);
            }, "fail to refresh uploads");
        }));

        private async void UploadScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (uploadScrollViewer == null)
            {
                return;
            }

            // ScrollChanged fires repeatedly while scrolling, and this flag lets only one page
            // load run at a time.
            if (isLoadingListview == 1)
            {
                return;
            }

            // The bottom counts as reached within 160 pixels of the end of the content, so the
            // next page starts loading before the user hits it.
            var atBottom = uploadScrollViewer.VerticalOffset + uploadScrollViewer.ViewportHeight >= uploadScrollViewer.ExtentHeight - 160;
            // PageIndex grows by one with each appended page, so reaching PageCount means there is
            // nothing further to load.
            var existsMaxed = PageIndex >= PageCount;
            if (atBottom && !existsMaxed)
            {
                isLoadingListview = 1;

                // Failures are handled through Try, and the flag is always cleared so further
                // scroll paging keeps working.
                try
                {
                    await MetroMvxViewModelHelper.Try(this, async () =>
                    {
                        await RefreshItems();
                    }, "fail to load more uploads");
                }
                finally
                {
                    isLoadingListview = 0;
                }
            }

            // The no-more marker shows only at the bottom and only when the last load supplied
            // no-more content.
            IsNoMoreVisible = atBottom && NoMoreContent != null;
        }

        #endregion
        #region Constructors and destructors

        protected UploadManagerViewModel(ContentKind kind) : this(kind, ApplicationHelper.Version.v012)
        {
        }

        protected UploadManagerViewModel(ContentKind kind, ApplicationHelper.Version minVersion) : base(kind, minVersion)
        {
            // The field is set directly because the PageIndex setter would reject 1 while
            // PageCount is still 0.
            pageIndex = 1;
        }

        #endregion
        #region Surrogated Properties

        private IAdvertisement emptyContent;
        public IAdvertisement EmptyContent
        {
            get => emptyContent;
            set => SetProperty(ref emptyContent, value);
        }

        private INoMoreContent noMoreContent;

        public INoMoreContent NoMoreContent
        {
            get => noMoreContent;
            set => SetProperty(ref noMoreContent, value);
        }

        private bool isNoMoreVisible;
        public bool IsNoMoreVisible
        {
            get => isNoMoreVisible;
            set => SetProperty(ref isNoMoreVisible, value);
        }

        #endregion

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // A view model that is already loaded skips reloading when the view is shown again.
            if (IsLoaded)
            {
                return;
            }

            // Tags and the first page of uploads load in parallel, and IsLoaded is set only after
            // both finish.
            await Task.WhenAll(RefreshTags(), RefreshItems(true));

            IsLoaded = true;
        }
    }
}
