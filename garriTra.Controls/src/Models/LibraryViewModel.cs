/*
 * Base view model for a paged, filterable content library shown through MahApps Metro dialogs. It
 * builds a search request from the keyword, the selected tag keys, the sort and the group, asks
 * the session for one page of items, and derives the page count and the enabled state of the page
 * commands from the returned total. InitializeViewModel subscribes to the session's login, logout
 * and premium-upgrade events, and RefreshAll then loads permissions, tags, the upload limit and
 * the first page under one progress dialog. Changing Sort, Group or the tag selection reloads from
 * page 1, while the page commands keep the current filters. Item commands for like, thumbs up,
 * unlock, delete, upload and download first check login or permission state, and can offer a login
 * or upgrade through the session. Subclasses set ResourceType and may call LoadSettings so the tag
 * selection is kept in application settings.
 */
namespace garriTra.Controls.Models
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using garriTra.Controls.Helpers;
    using DialogCoordinatorHelper = garriTra.Controls.Helpers.DialogCoordinatorHelper;
    using garriTra.Controls.Properties;
    using garriTra.Helpers;
    using garriTra.Models;
    using garriTra.Models.Content;
    using garriTra.Models.Event;
    using garriTra.Models.Plugin;
    using garriTra.Models.Tag;
    using garriTra.Models.Upload;
    using garriTra.Models.User.Info;
    using MahApps.Metro.Controls.Dialogs;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Define the LibraryViewModel type.
    /// </summary>
    public abstract class LibraryViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Rebuilt by RefreshPermission from DefaultContentGroups, then adjusted for the current
        /// user's group.
        /// </summary>
        private ObservableCollection<ContentGroup> contentPermissions;

        private RelayCommand<ItemModel> copyIdCommand;

        private RelayCommand<ItemModel> deleteContentCommand;

        private FilterLayoutModel filterLayout;

        private RelayCommand firstPageCommand;

        /// <summary>
        /// Passed unchanged into every search request, including when it is null.
        /// </summary>
        private ContentGroup? group;

        private ItemsModel items;

        /// <summary>
        /// Total number of matching items reported by the last search, across all pages; it is not
        /// the count on the current page.
        /// </summary>
        private int itemsTotalCount;

        private string keyword;

        private RelayCommand lastPageCommand;

        private RelayCommand<MouseWheelEventArgs> mouseWheelCommand;

        private RelayCommand<int> navigateToPageCommand;

        private RelayCommand nextPageCommand;

        private bool noResult;

        private RelayCommand<ItemModel> openLinkCommand;

        private int pageCount;

        /// <summary>
        /// One-based page number; page 1 is the first page of results.
        /// </summary>
        private int pageIndex;

        private string pageStringFormat;

        private RelayCommand previousPageCommand;

        private RelayCommand searchCommand;

        private ContentSort sort;

        private TagsResponseModel tags;

        private UniformLayoutModel uniformLayout;

        private RelayCommand<ItemModel> unlockPermissionCommand;

        private RelayCommand<ItemModel> updateLikeStateCommand;

        private RelayCommand<ItemModel> updateThumbsUpStateCommand;

        private RelayCommand uploadCommand;

        private UploaderViewModel uploaderViewModel;

        /// <summary>
        /// Filled by RefreshUploadLimit and null until then; the upload command treats a null limit
        /// the same as a free account.
        /// </summary>
        private UploadLimitResponseModel uploadLimit;

        /// <summary>
        /// Starting list that RefreshPermission copies into ContentPermissions before adjusting it
        /// for the user's group.
        /// </summary>
        protected ContentGroup[] DefaultContentGroups = new ContentGroup[] { ContentGroup.Free, ContentGroup.Premium };

        /// <summary>
        /// Passed to the session when fetching items, tags and the upload limit, so it selects
        /// which kind of content this library shows.
        /// </summary>
        protected ContentType ResourceType;

        /// <summary>
        /// Set by LoadSettings; while it is null, the tag selection is neither restored nor saved.
        /// </summary>
        private System.Configuration.ApplicationSettingsBase settings;

        private string settingsKey;

        /// <summary>
        /// Prevents a default instance of the LibraryViewModel class from being created.
        /// </summary>
        protected LibraryViewModel()
        : this(null, null, null)
        {
        }

        /// <summary>
        /// Prevents a default instance of the LibraryViewModel class from being created.
        /// </summary>
        /// <param name="dialogCoordinator">dialog coordinator.</param>
        /// <param name="host">Plugin host.</param>
        protected LibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // Written to the field rather than through Sort, because the Sort setter would start a
            // reload before the view model is ready.
            this.sort = ContentSort.Latest;

            this.Items = new ItemsModel();

            // Pages are one-based, so the first search starts at offset 0.
            this.PageIndex = 1;

            this.FilterLayout = new FilterLayoutModel();
        }

        public UniformLayoutModel UniformLayout
        {
            get
            {
                return this.uniformLayout;
            }

            set
            {
                this.Set(() => this.UniformLayout, ref this.uniformLayout, value);
            }
        }

        public FilterLayoutModel FilterLayout
        {
            get
            {
                return this.filterLayout;
            }

            set
            {
                this.Set(() => this.FilterLayout, ref this.filterLayout, value);
            }
        }

        /// <summary>
        /// Items per page are the grid's rows times its columns; for example, 3 rows by 4 columns
        /// gives 12. UniformLayout must be assigned before any refresh reads this value.
        /// </summary>
        public int PageSize => this.UniformLayout.Rows * this.UniformLayout.Columns;

        public int PageIndex
        {
            get
            {
                return this.pageIndex;
            }

            set
            {
                this.Set(() => this.PageIndex, ref this.pageIndex, value);
            }
        }

        public int PageCount
        {
            get
            {
                return this.pageCount;
            }

            set
            {
                // Set returns false when the value is unchanged, so the page commands are only
                // re-evaluated on a real change.
                if (!this.Set(() => this.PageCount, ref this.pageCount, value))
                {
                    return;
                }

                this.DispatchRefreshPageCommands();
            }
        }

        public string PageStringFormat
        {
            get
            {
                return this.pageStringFormat;
            }

            set
            {
                this.Set(() => this.PageStringFormat, ref this.pageStringFormat, value);
            }
        }

        public string Keyword
        {
            get
            {
                return this.keyword;
            }

            set
            {
                this.Set(() => this.Keyword, ref this.keyword, value);
            }
        }

        public TagsResponseModel Tags
        {
            get
            {
                return this.tags;
            }

            set
            {
                this.Set(() => this.Tags, ref this.tags, value);
            }
        }

        public ContentSort Sort
        {
            get
            {
                return this.sort;
            }

            set
            {
                // Any new sort order reloads the results from page 1, because the old page
                // position means nothing under the new order.
                if (!this.Set(() => this.Sort, ref this.sort, value))
                {
                    return;
                }

                this.RefreshItems(true);
            }
        }

        /// <summary>
        /// Returns the ContentSort enum type itself, for bindings that need the type rather than a
        /// value.
        /// </summary>
        public Type ContentSortType
        {
            get
            {
                return typeof(ContentSort);
            }
        }

        public ContentGroup? Group
        {
            get
            {
                return this.group;
            }

            set
            {
                // A changed group filter reloads from page 1; setting the same group again does
                // nothing.
                if (this.Set(() => this.Group, ref this.group, value))
                {
                    this.RefreshItems(true);
                }
            }
        }

        public ObservableCollection<ContentGroup> ContentPermissions
        {
            get
            {
                return this.contentPermissions;
            }

            set
            {
                this.Set(() => this.ContentPermissions, ref this.contentPermissions, value);
            }
        }

        public ItemsModel Items
        {
            get
            {
                return this.items;
            }

            set
            {
                this.Set(() => this.Items, ref this.items, value);
            }
        }

        public int ItemsTotalCount
        {
            get
            {
                return this.itemsTotalCount;
            }

            set
            {
                // NoResult follows the total when the total changes, and a total of 0 always
                // turns it on: an empty first fetch leaves the total at its initial 0.
                if (!this.Set(() => this.ItemsTotalCount, ref this.itemsTotalCount, value) && value != 0)
                {
                    return;
                }

                this.NoResult = value == 0;
            }
        }

        public bool NoResult
        {
            get
            {
                return this.noResult;
            }

            set
            {
                this.Set(() => this.NoResult, ref this.noResult, value);
            }
        }

        public UploaderViewModel UploaderViewModel
        {
            get
            {
                return this.uploaderViewModel;
            }

            set
            {
                this.Set(() => this.UploaderViewModel, ref this.uploaderViewModel, value);
            }
        }

        /// <summary>
        /// Each command is created on first access and cached in its field, so the view always
        /// binds the same instance.
        /// </summary>
        public RelayCommand SearchCommand => this.searchCommand ?? (this.searchCommand = new RelayCommand(this.ExecuteSearchCommand, false));

        /// <summary>
        /// The CanExecute delegates of the page commands are queried again only when
        /// DispatchRefreshPageCommands raises CanExecuteChanged.
        /// </summary>
        public RelayCommand FirstPageCommand => this.firstPageCommand ?? (this.firstPageCommand = new RelayCommand(this.ExecuteFirstPageCommand, this.CanExecuteFirstPageCommand, false));

        public RelayCommand LastPageCommand => this.lastPageCommand ?? (this.lastPageCommand = new RelayCommand(this.ExecuteLastPageCommand, this.CanExecuteLastPageCommand, false));

        public RelayCommand<int> NavigateToPageCommand => this.navigateToPageCommand ?? (this.navigateToPageCommand = new RelayCommand<int>(this.ExecuteNavigateToPageCommand, this.CanExecuteNavigateToPageCommand, false));

        public RelayCommand PreviousPageCommand => this.previousPageCommand ?? (this.previousPageCommand = new RelayCommand(this.ExecutePreviousPageCommand, this.CanExecutePreviousPageCommand, false));

        public RelayCommand NextPageCommand => this.nextPageCommand ?? (this.nextPageCommand = new RelayCommand(this.ExecuteNextPageCommand, this.CanExecuteNextPageCommand, false));

        public RelayCommand<MouseWheelEventArgs> MouseWheelCommand => this.mouseWheelCommand ?? (this.mouseWheelCommand = new RelayCommand<MouseWheelEventArgs>(this.ExecuteMouseWheelCommand, false));

        public RelayCommand<ItemModel> UnlockPermissionCommand => this.unlockPermissionCommand ?? (this.unlockPermissionCommand = new RelayCommand<ItemModel>(this.ExecuteUnlockPermissionCommand, false));

        public RelayCommand<ItemModel> OpenLinkCommand => this.openLinkCommand ?? (this.openLinkCommand = new RelayCommand<ItemModel>(this.ExecuteOpenLinkCommand, false));

        public RelayCommand<ItemModel> CopyIdCommand => this.copyIdCommand ?? (this.copyIdCommand = new RelayCommand<ItemModel>(this.ExecuteCopyIdCommand, false));

        public RelayCommand<ItemModel> UpdateLikeStateCommand => this.updateLikeStateCommand ?? (this.updateLikeStateCommand = new RelayCommand<ItemModel>(this.ExecuteUpdateLikeStateCommand, false));

        public RelayCommand<ItemModel> UpdateThumbsUpStateCommand => this.updateThumbsUpStateCommand ?? (this.updateThumbsUpStateCommand = new RelayCommand<ItemModel>(this.ExecuteUpdateThumbsUpStateCommand, false));

        public RelayCommand UploadCommand => this.uploadCommand ?? (this.uploadCommand = new RelayCommand(this.ExecuteUploadCommand, false));

        /// <summary>
        /// Enabled only for items in the Business group; see CanExecuteDeleteContentCommand.
        /// </summary>
        public RelayCommand<ItemModel> DeleteContentCommand => this.deleteContentCommand ?? (this.deleteContentCommand = new RelayCommand<ItemModel>(this.ExecuteDeleteContentCommand, this.CanExecuteDeleteContentCommand, false));

        /// <summary>
        /// Initializes view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Login and logout share one handler, so either event reloads permissions, tags, the
            // upload limit and the items.
            this.Session.UserLogined += this.Session_UserLoginedAsync;
            this.Session.UserLogouted += this.Session_UserLoginedAsync;
            this.Session.PremiumUpgraded += this.Session_PremiumUpgraded;

            // When the session is not ready yet, nothing is loaded here, and the first load comes
            // from the session events subscribed above.
            if (this.Session.IsReady)
            {
                this.RefreshAll();
            }
        }

        /// <summary>
        /// Finalizes view model.
        /// </summary>
        public override void FinalizeViewModel()
        {
            base.FinalizeViewModel();

            // The session may be absent at teardown, in which case there are no handlers to
            // detach.
            if (this.Session == null)
            {
                return;
            }

            this.Session.UserLogined -= this.Session_UserLoginedAsync;
            this.Session.UserLogouted -= this.Session_UserLoginedAsync;
            this.Session.PremiumUpgraded -= this.Session_PremiumUpgraded;
        }

        private async void ExecuteSearchCommand()
        {
            // A search always returns to page 1 with the current keyword, and does not refresh the
            // upload limit.
            await this.RefreshItemsAsync(true, false);
        }

        private void ExecuteFirstPageCommand()
        {
            this.PageIndex = 1;
            // resetIndex is false so that the page index set just above is kept.
            this.RefreshItems(false, false);
        }

        private bool CanExecuteFirstPageCommand()
        {
            // Disabled on page 1, because there is nothing before it.
            return this.pageIndex > 1;
        }

        private void ExecutePreviousPageCommand()
        {
            // Relies on CanExecutePreviousPageCommand, which keeps the index from going below 1.
            this.PageIndex -= 1;
            this.RefreshItems(false, false);
        }

        private bool CanExecutePreviousPageCommand()
        {
            return this.pageIndex > 1;
        }

        private void ExecuteNextPageCommand()
        {
            this.PageIndex += 1;
            this.RefreshItems(false, false);
        }

        /// <summary>
        /// Enabled while a later page exists; for example, on page 3 of 3 this returns false.
        /// </summary>
        private bool CanExecuteNextPageCommand()
        {
            return this.pageIndex < this.pageCount;
        }

        private void ExecuteLastPageCommand()
        {
            // With 0 pages this sets the index to 0, but the command is disabled in that case
            // because 1 < 0 is false.
            this.PageIndex = this.PageCount;
            this.RefreshItems(false, false);
        }

        private bool CanExecuteLastPageCommand()
        {
            return this.pageIndex < this.pageCount;
        }

        private void ExecuteNavigateToPageCommand(int page)
        {
            // The page number comes from the view unchecked; the search then starts at (page - 1)
            // * PageSize.
            this.PageIndex = page;
            this.RefreshItems(false, false);
        }

        private bool CanExecuteNavigateToPageCommand(int page)
        {
            // The requested page is not checked here. The command is enabled whenever there is at
            // least one page and the current index lies between 1 and PageCount.
            return this.pageCount > 0 && this.pageIndex > 0 && (this.pageIndex <= this.pageCount);
        }

        private void DispatchRefreshPageCommands()
        {
            // CanExecuteChanged is raised on the UI thread. CheckBeginInvokeOnUI runs the action
            // at once when already on that thread, and queues it otherwise.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.FirstPageCommand.RaiseCanExecuteChanged();
                this.PreviousPageCommand.RaiseCanExecuteChanged();
                this.NavigateToPageCommand.RaiseCanExecuteChanged();
                this.NextPageCommand.RaiseCanExecuteChanged();
                this.LastPageCommand.RaiseCanExecuteChanged();
            });
        }

        private void ExecuteMouseWheelCommand(MouseWheelEventArgs args)
        {
            // A negative wheel delta moves to the next page; a positive or zero delta moves to the
            // previous page. Execute checks CanExecute first, so scrolling past either end does
            // nothing.
            if (args.Delta < 0)
            {
                this.NextPageCommand.Execute(null);
            }
            else
            {
                this.PreviousPageCommand.Execute(null);
            }
        }

        private void RefreshItems(bool resetIndex = false, bool refreshLimit = false)
        {
            // Fire and forget: the work is queued on the UI dispatcher and not awaited, so
            // property setters such as Sort and Group return at once.
            DispatcherHelper.RunAsync(async () => await this.RefreshItemsAsync(resetIndex, refreshLimit));
        }

        /// <summary>
        /// Wraps the token overload in a cancellable progress dialog. The same
        /// CancellationTokenSource goes to the helper, and its token goes to the work, so both
        /// share one cancellation.
        /// </summary>
        protected virtual async Task RefreshItemsAsync(bool resetIndex = false, bool refreshLimit = false)
        {
            CancellationTokenSource source = null;

            try
            {
                source = new CancellationTokenSource();

                await DialogCoordinatorHelper.DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    Resources.Library_LoadingResources,
                    Resources.PleaseBePatient,
                    async controller =>
                    {
                        // The upload limit is fetched before the items, so the upload command sees
                        // the fresh limit once the page has loaded.
                        if (refreshLimit)
                        {
                            await this.RefreshUploadLimit(source.Token);
                        }

                        await this.RefreshItemsAsync(resetIndex, source.Token);
                    },
                    string.Format(Resources.Library_LoadingResourcesWrapper, this.ViewType),
                    source,
                    null).ConfigureAwait(true);
            }
            finally
            {
                // The source is disposed only after the progress dialog and the work inside it
                // have finished.
                if (source != null)
                {
                    source.Dispose();
                }
            }

            source = null;
        }

        /// <summary>
        /// Performs the search itself, with no dialog, so RefreshAll and the progress wrapper can
        /// both call it inside their own dialogs.
        /// </summary>
        protected virtual async Task RefreshItemsAsync(bool resetIndex, CancellationToken token)
        {
            if (resetIndex)
            {
                this.PageIndex = 1;
            }

            // Before the tags load, or after they are cleared, the search runs with no tag filter.
            var tags = this.Tags?.GetSelectedTagKeys();

            // Read once so that the offset and the count in the request use the same page size.
            var pageSize = this.PageSize;

            // Offset of the first item on the page; for example, page 3 with 12 items per page
            // starts at 24.
            var pageStart = (this.PageIndex - 1) * pageSize;

            var request = new SearchRequestModel(pageStart, pageSize, this.Keyword, tags, this.Sort, this.Group);

            var response = await this.Session.GetContentItems(this.ResourceType, request, token).ConfigureAwait(true);

            // A null response leaves Items null, which is why ClearItems uses a null-conditional
            // call.
            this.Items = response?.Items;

            // A missing response counts as zero results, which also switches NoResult on.
            this.ItemsTotalCount = response?.Total ?? 0;

            // Rounds up so that a partial last page counts; for example, 25 items at 12 per page
            // gives ceil(2.083) = 3 pages, and 0 items gives 0 pages.
            this.PageCount = (int)Math.Ceiling(this.ItemsTotalCount / (double)pageSize);

            this.PageStringFormat = string.Format(Resources.Library_ResourcesCount, this.PageCount);

            // Raised again even when PageCount did not change, because PageIndex may have changed,
            // and the PageCount setter only raises on a change.
            this.DispatchRefreshPageCommands();
        }

        protected virtual void ExecuteOpenLinkCommand(ItemModel model)
        {
            // Items without a link are ignored, and nothing is opened.
            if (string.IsNullOrEmpty(model.Link))
            {
                return;
            }

            garriTra.Helpers.WebHelper.UrlHelper.OpenUrl(model.Link);
        }

        private void ExecuteCopyIdCommand(ItemModel model)
        {
            Clipboard.SetText(model.IdDisplay);
        }

        private async void ExecuteUnlockPermissionCommand(ItemModel item)
        {
            // A null user is handled like a free account in the switch below.
            var user = this.Session.User;

            var title = string.Empty;
            var message = string.Empty;
            Action handler = null;
            // Picks the dialog text and an optional follow-up action from the user's group. Free
            // or unknown users get an upgrade offer, Premium users get a renew offer, and
            // Enterprise users get an information message with no action.
            switch (user?.Group)
            {
                case null:
                case UserGroup.Free:
                    title = Resources.Library_UnlockUpgradePremiumTitle;
                    message = Resources.Library_UnlockUpgradePremium;
                    handler = this.Session.UpgradePremium;
                    break;
                case UserGroup.Premium:
                    title = Resources.Library_UnlockRenewPremiumTitle;
                    message = Resources.Library_UnlockRenewPremium;
                    handler = this.Session.UpgradePremium;
                    break;
                case UserGroup.Enterprise:
                    // For Enterprise users the message depends on the item's permission. Any other
                    // permission, or any group not listed above, leaves title and message empty
                    // and the handler null.
                    switch (item.Permission)
                    {
                        case ContentPermission.Designated:
                            title = Resources.Error;
                            message = Resources.Library_UnlockUpgradeEnterprise;
                            break;

                        case ContentPermission.Locked:
                            title = Resources.Library_UnlockRenewEnterpriseTitle;
                            message = Resources.Library_UnlockRenewEnterprise;
                            break;
                    }

                    break;
            }

            var result = await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    title,
                    message,
                    handler == null ? MessageDialogStyle.Affirmative : MessageDialogStyle.AffirmativeAndNegative,
                    null);

            if (result == MessageDialogResult.Affirmative)
            {
                handler?.Invoke();
            }
        }

        private async void ExecuteUpdateLikeStateCommand(ItemModel model)
        {
            // A null IsLiked stands for the signed-out case here: the user is offered a login, and
            // the item is left unchanged.
            if (model.IsLiked == null)
            {
                var result = await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    Resources.Library_LikeTitle,
                    Resources.Library_LoginNow,
                    MessageDialogStyle.AffirmativeAndNegative,
                    null);

                if (result == MessageDialogResult.Affirmative)
                {
                    this.Session.Login();
                }

                return;
            }

            // This helper overload takes the toggle as a delegate in place of a title, and runs it
            // as part of showing the dialog.
            await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                this.DialogCoordinator,
                this.ThisViewModel,
                () => this.UpdateLikeStateAsync(model),
                Resources.Library_DeleteMessage,
                MessageDialogStyle.Affirmative,
                null);
        }

        private async Task UpdateLikeStateAsync(ItemModel model)
        {
            // Not null at this point, because ExecuteUpdateLikeStateCommand returns early for a
            // null value.
            bool? isLiked = model.IsLiked;

            // Sends the opposite of the current state; for example, a liked item sends false.
            var updated = await this.Session.UpdateContentLikeState(model.Id, !isLiked.Value);

            // The local state changes only after the session reports success, so a failed call
            // leaves the item as it was.
            if (updated)
            {
                model.IsLiked = !isLiked.Value;
            }
        }

        private async void ExecuteUpdateThumbsUpStateCommand(ItemModel model)
        {
            // Same signed-out handling as for likes: a null IsThumbsUp only offers a login.
            if (model.IsThumbsUp == null)
            {
                var result = await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    Resources.Library_ThumbsUp,
                    Resources.Library_LoginNow,
                    MessageDialogStyle.AffirmativeAndNegative,
                    null);

                if (result == MessageDialogResult.Affirmative)
                {
                    this.Session.Login();
                }

                return;
            }

            await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                this.DialogCoordinator,
                this.ThisViewModel,
                () => this.UpdateThumbsUpStateAsync(model),
                Resources.Library_DeleteMessage,
                MessageDialogStyle.Affirmative,
                null);
        }

        private async Task UpdateThumbsUpStateAsync(ItemModel model)
        {
            bool? isThumbsUp = model.IsThumbsUp;

            var r = await this.Session.UpdateContentThumbsUpState(model.Id, !isThumbsUp.Value);

            // On success the flag flips and the count follows. Turning false into true adds 1, so
            // 7 becomes 8; turning true into false takes 1 away.
            if (r)
            {
                model.IsThumbsUp = !isThumbsUp.Value;

                if (!isThumbsUp.Value)
                {
                    model.ThumbsUps += 1;
                }
                else
                {
                    model.ThumbsUps -= 1;
                }
            }
        }

        private async void ExecuteUploadCommand()
        {
            // Nothing happens unless a subclass or the view has assigned an uploader.
            if (this.UploaderViewModel != null)
            {
                string title = null;
                string message = null;
                Action action = null;

                var permission = this.uploadLimit?.Permission;
                // A limit that has not loaded yet (null) or a Free permission leads to an upgrade
                // prompt, and Locked leads to a renew prompt. Any other permission skips both and
                // opens the uploader.
                switch (permission)
                {
                    case null:
                    case UploadPermission.Free:
                        title = Resources.Library_UpgradeToUpload;
                        message = Resources.Library_UpgradeNow;
                        action = this.Session.UpgradePremium;

                        break;
                    case UploadPermission.Locked:
                        title = Resources.Library_RenewToUpload;
                        message = Resources.Library_UpgradeNow;
                        action = this.Session.UpgradePremium;

                        break;
                }

                // After a prompt the method returns whatever the answer, so the uploader is opened
                // only when no prompt was needed.
                if (string.IsNullOrWhiteSpace(title) == false && string.IsNullOrWhiteSpace(message) == false)
                {
                    if (await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                        this.DialogCoordinator,
                        this.ThisViewModel,
                        title,
                        message,
                        MessageDialogStyle.AffirmativeAndNegative,
                        null) == MessageDialogResult.Affirmative)
                    {
                        action.Invoke();
                    }

                    return;
                }

                // Registers with ThisViewModel as the recipient, so that
                // UploaderViewModel_Unloaded runs when an UploaderViewModel message arrives for
                // it.
                Messenger.Default.Register<UploaderViewModel>(this.ThisViewModel, this.UploaderViewModel_Unloaded);

                // Needs Tags to have been loaded, since its Values are read directly.
                this.UploaderViewModel.TagModels = this.Tags.Values;

                this.UploaderViewModel.UploadLimit = this.uploadLimit;

                this.UploaderViewModel.IsOpen = true;
            }
        }

        private void UploaderViewModel_Unloaded(UploaderViewModel viewModel)
        {
            // Unregisters first, so each opening of the uploader handles the closing message once.
            Messenger.Default.Unregister<UploaderViewModel>(this.ThisViewModel, this.UploaderViewModel_Unloaded);

            this.UploaderViewModel.IsOpen = false;

            // Reloads from page 1 and fetches the upload limit again, since an upload can change
            // both the results and the remaining limit.
            this.RefreshItems(true, true);
        }

        private async void ExecuteDeleteContentCommand(ItemModel model)
        {
            var result = await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                this.DialogCoordinator,
                this.ThisViewModel,
                Resources.Library_DeleteTitle,
                Resources.Library_DeleteMessage,
                MessageDialogStyle.AffirmativeAndNegative,
                null);

            // Anything other than an explicit confirmation cancels the delete.
            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }

            // The id is captured before the dialogs, so the delete and the done message both use
            // this one value.
            var id = model.Id;

            // The helper runs DeleteContentAsync and shows the done message with the id, which is
            // inserted through string.Format.
            await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                this.DialogCoordinator,
                this.ThisViewModel,
                () => this.DeleteContentAsync(id),
                string.Format(Resources.Library_DeleteDoneMessage, id),
                MessageDialogStyle.Affirmative,
                null);

            // Reloads the current page, keeping the page index.
            this.RefreshItems(false, false);
        }

        private bool CanExecuteDeleteContentCommand(ItemModel itemModel)
        {
            // Only items in the Business group can be deleted from the library.
            return itemModel.Group == ContentGroup.Business;
        }

        private async Task DeleteContentAsync(int id)
        {
            await this.Session.DeleteContent(id, CancellationToken.None);
        }

        /// <summary>
        /// Asks the session whether the content may be downloaded. On Ok, it returns the result of
        /// DownloadContentFile for the file stored under fileKey. Every other outcome shows a
        /// dialog where one applies, and returns null.
        /// </summary>
        protected internal async Task<string> DownloadContent(int contentId, string fileKey = "default", Func<string, bool> validFile = null, bool overwrite = false, CancellationToken token = default(CancellationToken))
        {
            var content = await this.Session.ValidContent(contentId, token).ConfigureAwait(true);

            // No validation result means no download and no dialog.
            if (content == null)
            {
                return null;
            }

            string caption = null;
            string message = null;
            Action action = null;

            switch (content.Type)
            {
                case ValidContentResult.Ok:
                    // content.File is indexed by key, so the default key "default" selects the
                    // entry stored under that name.
                    return await this.Session.DownloadContentFile(content.File[fileKey], validFile, overwrite, token);

                // Each blocking result below chooses a caption, a message and an optional
                // follow-up: a login, an upgrade, or nothing for plain warnings.
                case ValidContentResult.UnLogined:
                    caption = Resources.Library_DownloadLogin;
                    message = Resources.Library_LoginNow;
                    action = this.Session.Login;
                    break;

                case ValidContentResult.FreeUserLimitation:
                case ValidContentResult.BusinessUserExpired:
                    caption = Resources.Library_DownloadUpgrade;
                    message = Resources.Library_UpgradeNow;
                    action = this.Session.UpgradePremium;
                    break;

                case ValidContentResult.LimitedPremium:
                    caption = Resources.Library_DownloadUpgrade;
                    message = Resources.Library_DownloadLimitedPremium;
                    action = this.Session.UpgradePremium;
                    break;

                case ValidContentResult.NoDownloadContent:
                case ValidContentResult.NoDownloadFile:
                    caption = Resources.Attention;
                    message = Resources.Library_DownloadWarning;
                    break;

                case ValidContentResult.OverFrequency:
                    caption = Resources.Attention;
                    message = Resources.Library_DownloadOverFrequency;
                    break;

                case ValidContentResult.Unknown:
                    caption = Resources.Attention;
                    message = Resources.Library_DownloadUnknownError;
                    break;
            }

            // A result not listed above leaves both strings null, so the method returns without a
            // dialog.
            if (string.IsNullOrWhiteSpace(caption) || string.IsNullOrWhiteSpace(message))
            {
                return null;
            }

            var result = await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    caption,
                    message,
                    action == null ? MessageDialogStyle.Affirmative : MessageDialogStyle.AffirmativeAndNegative,
                    null);

            if (result == MessageDialogResult.Affirmative)
            {
                action?.Invoke();
            }

            return null;
        }

        public async Task RefreshUploadLimit(CancellationToken token)
        {
            // Stored as returned, so a null answer makes the upload command prompt for an upgrade
            // again.
            this.uploadLimit = await this.Session.UploadLimit(this.ResourceType, token);
        }

        public void RefreshPermission()
        {
            // Runs on the UI thread, because ContentPermissions is an ObservableCollection that
            // the view may be bound to.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.ContentPermissions =
                    new ObservableCollection<ContentGroup>(this.DefaultContentGroups);

                var user = this.Session.User;

                // For a null user no case matches, and the list stays Free and Premium. Anonymous
                // and Free users get Business removed if present, Premium users keep the defaults,
                // and Enterprise users end with Free, Premium and Enterprise.
                switch (user?.Group)
                {
                    case UserGroup.Anonymous:
                    case UserGroup.Free:
                        if (this.ContentPermissions.Contains(ContentGroup.Business))
                        {
                            this.ContentPermissions.Remove(ContentGroup.Business);
                        }

                        break;

                    case UserGroup.Premium:
                        break;

                    case UserGroup.Enterprise:
                        this.ContentPermissions.Add(ContentGroup.Enterprise);

                        break;
                }
            });
        }

        private void Session_UserLoginedAsync(object sender, EventArgs e)
        {
            // Events raised with null arguments are ignored.
            if (e == null)
            {
                return;
            }

            this.RefreshAll();
        }

        private async void Session_PremiumUpgraded(object sender, garriTra.Models.Event.EventArgs<UserModel> e)
        {
            // Only an upgrade that carries a user reloads. The current page is kept, the upload
            // limit is refreshed, and then the permissions are rebuilt.
            if (e.Value != null)
            {
                await this.RefreshItemsAsync(false, true);

                this.RefreshPermission();
            }
        }

        #region Tags

        /// <summary>
        /// Keeps the selected tag keys (comma separated) in the setting <paramref name="key"/> of
        /// <paramref name="settings"/>: they are selected again when the tags load, and saved when
        /// the selection changes.
        /// </summary>
        protected void LoadSettings(System.Configuration.ApplicationSettingsBase settings, string key)
        {
            // Call this before the tags load, since RefreshTagsAsync reads the saved keys from
            // these two fields.
            this.settings = settings;
            this.settingsKey = key;
        }

        /// <summary>
        /// Handles any property change on Tags. It saves the selected keys as one comma-joined
        /// string, then reloads from page 1. It requires Tags to be non-null.
        /// </summary>
        private async void ThisViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.settings != null)
            {
                this.settings[this.settingsKey] = string.Join(",", this.Tags.GetSelectedTagKeys());
                this.settings.Save();
            }

            await this.RefreshItemsAsync(true, false);
        }

        /// <summary>
        /// Shows a cancellable progress dialog around the token overload; the bool result of that
        /// overload is not used here.
        /// </summary>
        protected async Task RefreshTagsAsync()
        {
            var cancellationTokenSource = new CancellationTokenSource();

            try
            {
                await DialogCoordinatorHelper.DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    Resources.Library_LoadingCategories,
                    Resources.PleaseBePatient,
                    controller => this.RefreshTagsAsync(cancellationTokenSource.Token),
                    Resources.Library_LoadingCategoriesWrapper,
                    cancellationTokenSource,
                    null).ConfigureAwait(true);
            }
            finally
            {
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Dispose();
                }
            }

            cancellationTokenSource = null;
        }

        /// <summary>
        /// Returns false when the session gives no tags. The previous Tags are then kept, and
        /// RefreshAll skips loading the items.
        /// </summary>
        protected async Task<bool> RefreshTagsAsync(CancellationToken token)
        {
            var result = await this.Session.GetContentTags(this.ResourceType, false, token);

            if (result == null)
            {
                return false;
            }

            this.Tags = result;

            // The saved setting is split on commas; for example, "a,b" gives the two keys "a" and
            // "b".
            var savedKeys = (this.settings?[this.settingsKey] as string)?.Split(',');
            if (savedKeys != null && this.Tags.Values != null)
            {
                foreach (var tag in this.Tags.Values)
                {
                    // In each tag group, the first value whose Id is among the saved keys becomes
                    // selected. When none matches, the current selection stays.
                    tag.SelectedValue = tag.Values.FirstOrDefault(value => savedKeys.Contains(value.Id)) ?? tag.SelectedValue;
                }
            }
            // Subscribed only after the saved selection is restored, so restoring it neither saves
            // the setting again nor starts a reload.
            this.Tags.PropertyChanged += this.ThisViewModel_PropertyChanged;

            return true;
        }

        protected void ClearTags()
        {
            // Cleared on the UI thread, because the view is bound to Tags.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.Tags = null;
            });
        }
        #endregion Tags

        #region Items

        protected void ClearItems()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Items may be null after an empty response, hence the null-conditional call.
                this.Items?.Clear();
            });
        }
        #endregion Items

        #region All
        /// <summary>
        /// Runs every load step in order under one progress dialog: permissions are queued on the
        /// UI thread, then the tags, then the upload limit, and finally page 1 of the items.
        /// </summary>
        protected virtual async void RefreshAll()
        {
            CancellationTokenSource source = null;

            try
            {
                source = new CancellationTokenSource();

                await DialogCoordinatorHelper.DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(
                    this.DialogCoordinator,
                    this.ThisViewModel,
                    Resources.Library_LoadingResources,
                    Resources.PleaseBePatient,
                    async controller =>
                    {
                        this.RefreshPermission();

                        var successed = await this.RefreshTagsAsync(source.Token).ConfigureAwait(true);

                        // Fetched whether or not the tags loaded, so the upload prompt stays
                        // current.
                        await this.RefreshUploadLimit(source.Token).ConfigureAwait(true);

                        // Items load only when the tags loaded, because the search uses the
                        // selected tag keys.
                        if (successed)
                        {
                            await this.RefreshItemsAsync(true, source.Token).ConfigureAwait(true);
                        }
                    },
                    string.Format(Resources.Library_LoadingResourcesWrapper, this.ViewType),
                    source,
                    null).ConfigureAwait(true);
            }
            finally
            {
                if (source != null)
                {
                    source.Dispose();
                }
            }

            source = null;
        }

        /// <summary>
        /// Clears the tags and the items; each clear is queued on the UI thread.
        /// </summary>
        protected void ClearAll()
        {
            ClearTags();
            ClearItems();
        }
        #endregion All
    }
}
