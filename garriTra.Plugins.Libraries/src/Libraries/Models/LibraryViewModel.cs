/*
 * Backs one content library page: it loads groups, filters and tags for its ContentKind, then
 * fetches content pages from IClient into Contents, either replacing them page by page or
 * appending them for scrolling. InitializeViewModel picks a pagination or scroll navigation object
 * once and loads the category models. After that it hooks their SelectionChanged events, so any
 * selection change calls RefreshItems(true). Each refresh also adds the query to the search
 * history and injects advertisements in the background. It then builds a page URL for tracking.
 * History, preview and layout choices are saved as JSON settings under a key from the kind's
 * system setting, loaded on initialize and written back on finalize and on every history change.
 */
namespace garriTra.Plugins.Libraries.Models
{
    using MvvmCross;
    using MvvmCross.Base;
    using MvvmCross.Commands;
    using MvvmCross.Logging;
    using MvvmCross.Navigation;
    using garriTra.Models.Session;
    using garriTra.Models.Session.Content;
    using garriTra.Theme.Extensions.Helpers;

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Collections.ObjectModel;

    using garriTra.Models.Report;
    using garriTra.Plugins.Libraries.Helpers;
    using garriTra.Plugins.Libraries.Properties;
    using garriTra.Plugins.Libraries.Models.Content;
    using garriTra.Theme.Extensions.Models;
    using garriTra.Theme.Core.Controls.DialogWindows;
    using garriTra.Helpers.SettingsHelper;
    using Version = garriTra.Helpers.ApplicationHelper.Version;

    public abstract partial class LibraryViewModel : MetroFuncFlyoutModel, ILibraryViewModel
    {
        #region Navigation
        private MvxCommand<RoutedEventArgs> contentsContainerLoadedCommand;
        private int pageCount;
        private string pageCountString;
        private bool isLoadingMoreVisible;
        private bool isPagination;
        private int pageIndex;
        private IMvxCommand navigateToFirstPageCommand;
        private IMvxCommand navigateToLastPageCommand;
        private IMvxCommand navigateToPreviousPageCommand;
        private IMvxCommand navigateToNextPageCommand;
        private IMvxCommand navigateToPreviousLineCommand;
        private IMvxCommand navigateToNextLineCommand;
        private IMvxCommand navigateToPreviousItemCommand;
        private IMvxCommand navigateToNextItemCommand;
        /// <summary>
        /// Strategy behind every Navigate* command; it stays null until InitializeViewModel creates
        /// it, and it is never replaced afterwards.
        /// </summary>
        private ILibraryNavigation navigation;
        private int pageSize;
        private string pageIndexStringFormat;

        /// <summary>
        /// Raises no change notification. RefreshItemsAsync reads it both as the request limit and
        /// as the offset stride, so it must be set before the first refresh.
        /// </summary>
        internal int PageSize { get => this.pageSize; set => this.pageSize = value; }
        
        public string PageIndexStringFormat { get => this.pageIndexStringFormat; private set => this.SetProperty(ref this.pageIndexStringFormat, value); }

        public string PageCountString { get => this.pageCountString; set => this.SetProperty(ref this.pageCountString, value); }

        public IMvxCommand<RoutedEventArgs> ContentsContainerLoadedCommand => this.contentsContainerLoadedCommand ?? (this.contentsContainerLoadedCommand = new MvxCommand<RoutedEventArgs>(this.OnContentsContainerLoaded));

        public bool IsLoadingMoreVisible { get => this.isLoadingMoreVisible; set => this.SetProperty(ref this.isLoadingMoreVisible, value); }

        public bool IsPagination { get => this.isPagination; set => this.SetProperty(ref this.isPagination, value); }

        public int PageIndex
        {
            get => this.pageIndex;
            set
            {
                // Values outside 1..PageCount are dropped silently. While PageCount is still 0,
                // even 1 is ignored and the old index stays.
                if (value < 1 || value > this.PageCount) return;
                this.SetProperty(ref this.pageIndex, value);
            }
        }

        /// <summary>
        /// Set only by RefreshItemsAsync, from the returned totals.
        /// </summary>
        public int PageCount { get => this.pageCount; private set => this.SetProperty(ref this.pageCount, value); }

        /// <summary>
        /// Each navigation command is built lazily on first access and cached. Its can-execute
        /// check asks the navigation object.
        /// </summary>
        public IMvxCommand NavigateToFirstPageCommand => this.navigateToFirstPageCommand ?? (this.navigateToFirstPageCommand = new MvxAsyncCommand(this.NavigateToFirstPage, this.CanNavigateToFirstPage));

        public IMvxCommand NavigateToLastPageCommand => this.navigateToLastPageCommand ?? (this.navigateToLastPageCommand = new MvxAsyncCommand(this.NavigateToLastPage, this.CanNavigateToLastPage));

        public IMvxCommand NavigateToPreviousPageCommand => this.navigateToPreviousPageCommand ?? (this.navigateToPreviousPageCommand = new MvxAsyncCommand(this.NavigateToPreviousPage, this.CanNavigateToPreviousPage));

        public IMvxCommand NavigateToNextPageCommand => this.navigateToNextPageCommand ?? (this.navigateToNextPageCommand = new MvxAsyncCommand(this.NavigateToNextPage, this.CanNavigateToNextPage));

        public IMvxCommand NavigateToPreviousLineCommand => this.navigateToPreviousLineCommand ?? (this.navigateToPreviousLineCommand = new MvxAsyncCommand(this.NavigateToPreviousLine, this.CanNavigateToPreviousLine));

        public IMvxCommand NavigateToNextLineCommand => this.navigateToNextLineCommand ?? (this.navigateToNextLineCommand = new MvxAsyncCommand(this.NavigateToNextLine, this.CanNavigateToNextLine));

        public IMvxCommand NavigateToPreviousItemCommand => this.navigateToPreviousItemCommand ?? (this.navigateToPreviousItemCommand = new MvxAsyncCommand(this.NavigateToPreviousItem, this.CanNavigateToPreviousItem));

        public IMvxCommand NavigateToNextItemCommand => this.navigateToNextItemCommand ?? (this.navigateToNextItemCommand = new MvxAsyncCommand(this.NavigateToNextItem, this.CanNavigateToNextItem));

        // Event

        private void OnContentsContainerLoaded(RoutedEventArgs e) => this.navigation?.Initialize(e);

        // Command
        //  Common
        private Task NavigateToFirstPage() => this.navigation?.NavigateToFirstPage();
        /// <summary>
        /// Every Can* check returns false while navigation is null, so the commands stay disabled
        /// until InitializeViewModel has run.
        /// </summary>
        private bool CanNavigateToFirstPage() => this.navigation?.CanNavigateToFirstPage() ?? false;
        private Task NavigateToLastPage() => this.navigation?.NavigateToLastPage();
        private bool CanNavigateToLastPage() => this.navigation?.CanNavigateToLastPage() ?? false;
        //  Pagination
        private Task NavigateToPreviousPage() => this.navigation?.NavigateToPreviousPage();
        private bool CanNavigateToPreviousPage() => this.navigation?.CanNavigateToPreviousPage() ?? false;
        private Task NavigateToNextPage() => this.navigation?.NavigateToNextPage();
        private bool CanNavigateToNextPage() => this.navigation?.CanNavigateToNextPage() ?? false;
        //  Scroll
        private Task NavigateToPreviousLine() => this.navigation?.NavigateToPreviousLine();
        private bool CanNavigateToPreviousLine() => this.navigation?.CanNavigateToPreviousLine() ?? false;
        private Task NavigateToNextLine() => this.navigation?.NavigateToNextLine();
        private bool CanNavigateToNextLine() => this.navigation?.CanNavigateToNextLine() ?? false;
        private Task NavigateToPreviousItem() => this.navigation?.NavigateToPreviousItem();
        private bool CanNavigateToPreviousItem() => this.navigation?.CanNavigateToPreviousItem() ?? false;
        private Task NavigateToNextItem() => this.navigation?.NavigateToNextItem();
        private bool CanNavigateToNextItem() => this.navigation?.CanNavigateToNextItem() ?? false;
        #endregion

        #region Track
        /// <summary>
        /// The event label joins the kind and the content id. For example, id "42" gives
        /// "&lt;Kind&gt;/42".
        /// </summary>
        protected void TrackDownload(string id) => this.Client.Tracker?.TrackEvent(EventCategory.Download, EventAction.Click, $"{this.Kind}/{id}");

        /// <summary>
        /// The label also carries the advertisement's position type and id, e.g.
        /// "&lt;Kind&gt;/Advertisement/Inline/7" for an inline advertisement with id 7.
        /// </summary>
        protected void TrackAdvertisement(EventAction action, IContentAdvertisement advertisement) => this.Client.Tracker?.TrackEvent(EventCategory.Advertisement, action, $"{this.Kind}/Advertisement/{advertisement.Position.Type}/{advertisement.Id}");
        #endregion
    }

    public abstract partial class LibraryViewModel
    {
        #region Upload
        private bool isUploadVisible;
        private IMvxCommand uploadCommand;

        public bool IsUploadVisible { get => this.isUploadVisible; set => this.SetProperty(ref this.isUploadVisible, value); }

        public IMvxCommand UploadCommand => this.uploadCommand ?? (this.uploadCommand = new MvxCommand(this.OnUpload));

        /// <summary>
        /// Needs ParentViewModel to be assigned first; it is not null-checked here.
        /// </summary>
        private void OnUpload() => this.ParentViewModel.ShowUploadCommand.Execute();
        #endregion

        #region Content
        private IMvxCommand<IContentAdvertisement> openAdvertisementCommand;
        private IMvxCommand<IContentAdvertisement> closeAdvertisementCommand;
        private IMvxCommand<IAction> goToFeedbackCommand;
        private ObservableCollection<IContentAdvertisement> floatAdvertisements;
        /// <summary>
        /// Inline advertisements already inserted into Contents. It serves as the duplicate check
        /// in OnInjectAdvertisements and is cleaned up when an advertisement is closed.
        /// </summary>
        private readonly ObservableCollection<IContentAdvertisement> injectedAdvertisements;

        public ObservableCollection<IContentAdvertisement> FloatAdvertisements { get => this.floatAdvertisements; set => this.SetProperty(ref this.floatAdvertisements, value); }

        public IMvxCommand<IContentAdvertisement> OpenAdvertisementCommand => this.openAdvertisementCommand ?? (this.openAdvertisementCommand = new MvxAsyncCommand<IContentAdvertisement>(this.OnOpenAdvertisement));

        public IMvxCommand<IContentAdvertisement> CloseAdvertisementCommand => this.closeAdvertisementCommand ?? (this.closeAdvertisementCommand = new MvxAsyncCommand<IContentAdvertisement>(this.OnCloseAdvertisement));

        public IMvxCommand<IAction> GoToFeedbackCommand => this.goToFeedbackCommand ?? (this.goToFeedbackCommand = new MvxAsyncCommand<IAction>(this.OnGoToFeedback));

        private async Task OnOpenAdvertisement(IContentAdvertisement advertisement)
        {
            var vm = this;
            // The client first handles the advertisement's action. The open is tracked only if
            // that succeeds, because an exception skips the tracking line and goes to Try.
            await vm.Try(async () =>
            { 
                await this.Client.HandleAction(advertisement.Action);
                this.TrackAdvertisement(EventAction.Open, advertisement);
            }, $"fail to open advertisement");
        }

        private async Task OnCloseAdvertisement(IContentAdvertisement advertisement)
        {
            var vm = this;
            await vm.Try(async () =>
            {
                // Inline advertisements live in both Contents and the injected list, so both must
                // drop them or a later injection would be skipped as a duplicate. Float
                // advertisements live only in FloatAdvertisements. Other position types are
                // removed from nowhere but still reported as hidden.
                switch (advertisement.Position.Type)
                {
                    case PositionType.Inline:
                        this.Contents.Remove(advertisement);
                        this.injectedAdvertisements.Remove(advertisement);
                        break;

                    case PositionType.Float:
                        this.FloatAdvertisements.Remove(advertisement);
                        break;
                }

                await this.Client.TrackAdvertisement(TrackActionKind.Hide, advertisement.Id);
                this.TrackAdvertisement(EventAction.Hide, advertisement);
            }, $"fail to close advertisement");
        }

        private async Task OnGoToFeedback(IAction e)
        {
            await this.Try(async () =>
            {
                await this.Client.HandleAction(e);
                // Feedback is tracked under the Download category with the Open action, labelled
                // "<Kind>/Feedback/<action type>".
                this.Client.Tracker?.TrackEvent(EventCategory.Download, EventAction.Open, $"{this.Kind}/Feedback/{e.Type}");
            }, "fail to handle action");
        }

        /// <summary>
        /// Runs on a background task after each refresh and switches to the main thread to touch
        /// the bound collections. A null list means there is nothing to add.
        /// </summary>
        private async Task OnInjectAdvertisements(IList<IContentAdvertisement> advertisements)
        {
            if (advertisements is null) return;

            await this.AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                foreach (var advertisement in advertisements)
                {
                    switch (advertisement.Position.Type)
                    {
                        case PositionType.Inline:
                            // The same instance is inserted only once, even when later refreshes
                            // return it again.
                            if (!this.injectedAdvertisements.Contains(advertisement))
                            {
                                this.injectedAdvertisements.Add(advertisement);
                                // Position.Index must lie between 0 and Contents.Count, since
                                // ObservableCollection.Insert throws for any other index.
                                this.Contents.Insert(advertisement.Position.Index, advertisement);
                            }
                            break;

                        case PositionType.Float:
                            if (!this.FloatAdvertisements.Contains(advertisement))
                                this.FloatAdvertisements.Add(advertisement);
                            break;

                        default:
                            break;
                    }
                }
            });
        }
        #endregion
        #region Edit
        private IMvxCommand editCommand;
        private bool isEditable;

        public IMvxCommand EditCommand => this.editCommand ?? (this.editCommand = new MvxAsyncCommand(this.OnEdit));

        public bool IsEditable { get => this.isEditable; set => this.SetProperty(ref this.isEditable, value); }

        public IMetroFuncDialogModel EditorViewModel { get; protected set; }

        private async Task OnEdit() => await this.Edit();

        /// <summary>
        /// Does nothing when no editor model has been assigned. Otherwise it navigates to the
        /// editor through the IoC navigation service.
        /// </summary>
        protected virtual async Task Edit()
        {
            var isSuccess = this.EditorViewModel is null ? false : await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(this.EditorViewModel);
        }
        #endregion
        #region Favorite
        private MvxCommand<IContent> updateFavoriteStateCommand;

        public IMvxCommand<IContent> UpdateFavoriteStateCommand => this.updateFavoriteStateCommand ?? (this.updateFavoriteStateCommand = new MvxCommand<IContent>(this.OnUpdateFavoriteState));

        private async void OnUpdateFavoriteState(IContent content)
        {
            await this.Try(async () =>
            {
                // Only ContentModel instances can be toggled; any other IContent is ignored.
                if (!(content is ContentModel cm)) return;

                var isFavorite = !(content.IsFavorite);

                var isSuccess = await this.Client.UpdateContentFavoriteState(cm, isFavorite, CancellationToken.None);
                // The flag is set only after the client answers. If IsFavorite was false, the
                // request asks for true: success sets true and failure keeps false. An exception
                // leaves the flag unchanged.
                cm.IsFavorite = isSuccess ? isFavorite : !isFavorite;
            }, "fail to update content favorite state");
        }
        #endregion

        #region Popular Tags
        private ISelectorItem popularTags;

        public ISelectorItem PopularTags { get => this.popularTags; set => this.SetProperty(ref this.popularTags, value); }

        /// <summary>
        /// True only when keywords hold non-blank text and the search box is not reported as
        /// focused. A null focus value also counts as not focused.
        /// </summary>
        public bool IsPopularTagsVisible => !string.IsNullOrWhiteSpace(this.Keywords) ? this.IsSearchFocused != true : false;
        #endregion

        #region Content Filters
        private bool isFiltersVisible;
        private ContentFiltersModel filters;
        
        public bool IsFiltersVisible { get => this.isFiltersVisible; set => this.SetProperty(ref this.isFiltersVisible, value); }
        public ContentFiltersModel Filters { get => this.filters; set => this.SetProperty(ref this.filters, value); }

        #endregion
        #region Content Tags
        private ContentTagsModel tags;
        private IMvxCommand resetFiltersCommand;

        public ContentTagsModel Tags { get => this.tags; set => this.SetProperty(ref this.tags, value); }

        public IMvxCommand ResetFiltersCommand => this.resetFiltersCommand ?? (this.resetFiltersCommand = new MvxCommand(this.OnResetFilters));

        /// <summary>
        /// Async void, so its errors are left to RefreshItems' Try.
        /// </summary>
        private async void OnResetFilters()
        {
            // The handlers are detached while both selections are cleared. Clearing can fire
            // SelectionChanged repeatedly, and each event would otherwise start its own reload.
            // Groups keep their selection.
            if (this.tags != null) this.tags.SelectionChanged -= this.OnTagsSelectionChanged;
            if (this.filters != null) this.filters.SelectionChanged -= this.OnFiltersSelectionChanged;
            this.tags?.UnselectAll();
            this.filters?.UnselectAll();
            if (this.filters != null) this.filters.SelectionChanged += this.OnFiltersSelectionChanged;
            if (this.tags != null) this.tags.SelectionChanged += this.OnTagsSelectionChanged;

            // A single reset refresh runs after the handlers are back in place.
            await this.RefreshItems(true);
        }
        #endregion
    }

    public abstract partial class LibraryViewModel
    {
        protected static readonly Thickness CommonItemMargin;
        protected static readonly Thickness CommonInnerSmallMargin;
        protected static readonly Thickness CommonInnerLargeMargin;
        protected static readonly Size CommonButtonSmallSize;
        protected static readonly Size CommonButtonLargeSize;

        /// <summary>
        /// Shared layout sizes for item templates, set once per process for all library kinds.
        /// </summary>
        static LibraryViewModel()
        {
            CommonItemMargin = new Thickness(6d);
            CommonInnerSmallMargin = new Thickness(6d);
            CommonInnerLargeMargin = new Thickness(8d);
            CommonButtonSmallSize = new Size(20d, 20d);
            CommonButtonLargeSize = new Size(30d, 30d);
        }

        #region Properties
        private bool isLargeLayout;

        public bool IsLargeLayout { get => this.isLargeLayout; set => this.SetProperty(ref this.isLargeLayout, value); }
        #endregion

        #region Keywords
        private string keywords;
        private ObservableCollection<string> historyKeywords;
        private IEnumerable<string> popularKeywords;
        private bool? isSearchFocused;
        private bool isSearchPanelVisible;
        private IMvxCommand clearKeywordsCommand;
        private IMvxCommand<string> setKeywordsThenSearchCommand;
        private IMvxCommand clearHistoryKeywordsCommand;
        private ObservableCollection<object> contents;
        private IMvxCommand<string> searchRelatedResourceCommand;
        private IMvxCommand<string> openShareLinkCommand;
        private IMvxCommand searchCommand;
        private readonly string settingKey;
        private string url;
        private bool isInitialized;

        public string Keywords
        {
            get => this.keywords;
            set
            {
                // SetProperty returns false when the value is unchanged, so dependent visibility
                // properties are raised only on a real change.
                if (!this.SetProperty(ref this.keywords, value)) return;

                this.RaisePropertyChanged(nameof(this.IsClearKeywordsVisible));
                this.RaisePropertyChanged(nameof(this.IsPopularTagsVisible));
            }
        }

        public ObservableCollection<string> HistoryKeywords { get => this.historyKeywords; set => this.SetProperty(ref this.historyKeywords, value); }

        public IEnumerable<string> PopularKeywords { get => this.popularKeywords; set => this.SetProperty(ref this.popularKeywords, value); }

        public bool? IsSearchFocused
        {
            get => this.isSearchFocused;
            set
            {
                if (!this.SetProperty(ref this.isSearchFocused, value)) return;

                // Focusing the search box opens the search panel. Losing focus or a null value
                // leaves the panel as it is.
                if (value.HasValue && value.Value) this.IsSearchPanelVisible = true;

                this.RaisePropertyChanged(nameof(this.IsPopularTagsVisible));
            }
        }

        public bool IsSearchPanelVisible
        {
            get => this.isSearchPanelVisible;
            set
            {
                if (!this.SetProperty(ref this.isSearchPanelVisible, value)) return;

                this.RaisePropertyChanged(nameof(this.IsClearKeywordsVisible));
            }
        }

        /// <summary>
        /// The clear button shows while there is text to clear or while the panel is open to close.
        /// </summary>
        public bool IsClearKeywordsVisible => !string.IsNullOrWhiteSpace(this.Keywords) || this.isSearchPanelVisible;

        public IMvxCommand ClearKeywordsCommand => this.clearKeywordsCommand ?? (this.clearKeywordsCommand = new MvxAsyncCommand(this.OnClearKeywords));

        public IMvxCommand<string> SetKeywordsThenSearchCommand => this.setKeywordsThenSearchCommand ?? (this.setKeywordsThenSearchCommand = new MvxCommand<string>(this.OnSetKeywordsThenSearch));

        public IMvxCommand ClearHistoryKeywordsCommand => this.clearHistoryKeywordsCommand ?? (this.clearHistoryKeywordsCommand = new MvxAsyncCommand(this.OnClearHistoryKeywords));

        public IMvxCommand<string> SearchRelatedResourceCommand => this.searchRelatedResourceCommand ?? (this.searchRelatedResourceCommand = new MvxCommand<string>(this.OnSearchRelatedResource));

        public IMvxCommand<string> OpenShareLinkCommand => this.openShareLinkCommand ?? (this.openShareLinkCommand = new MvxAsyncCommand<string>(this.OnOpenShareLink));

        public IMvxCommand SearchCommand => this.searchCommand ?? (this.searchCommand = new MvxAsyncCommand(this.OnSearch));

        /// <summary>
        /// Uses Version.Lpux10 as the minimum version when none is given.
        /// </summary>
        protected LibraryViewModel(ContentKind kind) : this(kind, Version.Lpux10)
        {
        }

        protected LibraryViewModel(ContentKind kind, Version minVersion)
        {
            this.kind = kind;
            this.minVersion = minVersion;

            // The kind's system setting supplies the localized header key, the icon and the key
            // under which this library's user settings are stored.
            var setting = LibrarySystemSettingsHelper.GetSetting(kind);
            this.Header = Resources.ResourceManager.GetString(setting.HeaderKey);
            this.icon = setting.Icon;

            this.settingKey = setting.SettingKey;
            this.contents = new ObservableCollection<object>();
            this.historyKeywords = new ObservableCollection<string>();
            this.popularKeywords = new ObservableCollection<string>();
            // Assigned through the field because the PageIndex setter rejects any value above
            // PageCount, which is still zero here.
            this.pageIndex = 1;
            this.visible = true;

            this.floatAdvertisements = new ObservableCollection<IContentAdvertisement>();
            this.injectedAdvertisements = new ObservableCollection<IContentAdvertisement>();

            // Resolved from the IoC container, so IClient must be registered before any library
            // view model is built.
            this.Client = Mvx.IoCProvider.Resolve<IClient>();
        }

        protected IClient Client { get; }

        public ContentGroupsModel Groups { get => this.groups; set => this.SetProperty(ref this.groups, value); }

        public IAdvertisement EmptyContent { get => this.emptyContent; private set => this.SetProperty(ref this.emptyContent, value); }

        public bool IsPreviewVisible { get => this.isPreviewVisible; set => this.SetProperty(ref this.isPreviewVisible, value); }

        public INoMoreContent NoMoreContent { get => this.noMoreContent; private set => this.SetProperty(ref this.noMoreContent, value); }

        public bool IsNoMoreVisible { get => this.isNoMoreVisible; set => this.SetProperty(ref this.isNoMoreVisible, value); }

        public ObservableCollection<object> Contents { get => this.contents; set => this.SetProperty(ref this.contents, value); }

        #region Interface Mirgration
        private readonly ContentKind kind;
        private bool visible;
        private readonly Version minVersion;
        private ILibrariesViewModel parentViewModel;
        private readonly Geometry icon;
        private ContentGroupsModel groups;
        private IAdvertisement emptyContent;
        private bool isPreviewVisible;
        private INoMoreContent noMoreContent;
        private bool isNoMoreVisible;

        public ContentKind Kind => this.kind;

        public bool Visible { get => this.visible; set => this.SetProperty(ref this.visible, value); }

        public Version MinVersion => this.minVersion;

        public ILibrariesViewModel ParentViewModel { get => this.parentViewModel; set => this.parentViewModel = value; }

        public Geometry Icon => this.icon;
        #endregion

        /// <summary>
        /// Can run many times, for example each time the view opens. Settings are reloaded on every
        /// call, but the category models and the first page load only until isInitialized is set,
        /// or again after Reset.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            var token = this.CancellationTokenSource.Token;
            var dispatcher = this.AsyncDispatcher;

            await base.InitializeViewModel();

            this.LoadSettings();

            if (!this.isInitialized)
            {
                // The strategy is chosen from IsPagination at the first initialization, so
                // IsPagination must be set before then. Later changes do not swap it.
                if (this.navigation == null)
                    this.navigation = this.IsPagination ? (ILibraryNavigation)new LibraryPaginationNavigation(this) : new LibraryScrollNavigation(this);

                var vm = this;

                // 初始化
                await vm.Try(async (BusyIndicatorDialogController controller) =>
                {
                    // 获取分类数据
                    await Task.WhenAll(vm.LoadGroups(token, dispatcher), vm.LoadFilters(token, dispatcher), vm.LoadTags(token, dispatcher));
                    await vm.RefreshItems(true);
                    vm.isInitialized = true;
                }, "fail to initialize library view model");
            }

            if (this.groups != null)
            {
                // Handlers are hooked only after the first refresh, so building the models does
                // not start extra reloads. Removing before adding keeps one subscription across
                // repeated calls.
                this.groups.SelectionChanged -= this.OnGroupsSelectionChanged;
                this.groups.SelectionChanged += this.OnGroupsSelectionChanged;
            }

            if (this.filters != null)
            {
                this.filters.SelectionChanged -= this.OnFiltersSelectionChanged;
                this.filters.SelectionChanged += this.OnFiltersSelectionChanged;
            }

            if (this.tags != null)
            {
                this.tags.SelectionChanged -= this.OnTagsSelectionChanged;
                this.tags.SelectionChanged += this.OnTagsSelectionChanged;
            }

            // Fire-and-forget: popular tags and keywords update their properties later and are not
            // awaited. Popular tags need Tags to be loaded already.
            _ = Task.WhenAll(this.LoadPopularTags(token, dispatcher), this.LoadPopularKeywords(token, dispatcher));
        }

        /// <summary>
        /// Closes the search and filter panels and detaches the selection handlers. This stops a
        /// hidden library from reloading, and the current preview, layout and history are saved.
        /// </summary>
        public override async Task FinalizeViewModel()
        {
            this.IsFiltersVisible = false;
            this.IsSearchFocused = false;
            this.IsSearchPanelVisible = false;

            if (this.groups != null) this.groups.SelectionChanged -= this.OnGroupsSelectionChanged;
            if (this.filters != null) this.filters.SelectionChanged -= this.OnFiltersSelectionChanged;
            if (this.tags != null) this.tags.SelectionChanged -= this.OnTagsSelectionChanged;

            this.SaveSettings();

            await base.FinalizeViewModel();
        }

        /// <summary>
        /// Forces InitializeViewModel to rebuild the category models and reload the first page on
        /// its next call.
        /// </summary>
        public void Reset()
        {
            this.isInitialized = false;

            if (this.groups != null)
            {
                this.groups.SelectionChanged -= this.OnGroupsSelectionChanged;
            }

            if (this.filters != null)
            {
                this.filters.SelectionChanged -= this.OnFiltersSelectionChanged;
            }

            if (this.tags != null)
            {
                this.tags.SelectionChanged -= this.OnTagsSelectionChanged;
            }

            // The models are cleared on the main thread because they are bound to the view. This
            // call is not awaited, so Reset returns before they are null.
            this.AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                this.Tags = null;
                this.Groups = null;
                this.Filters = null;
            }, true);
        }

        /// <summary>
        /// Nothing is tracked until TrackPage has built a URL after a refresh.
        /// </summary>
        public override async Task TrackViewModel()
        {
            if (!string.IsNullOrWhiteSpace(this.url))
            {
                this.Client.Tracker?.TrackPage(this.url);
                await Task.CompletedTask;
            }
        }

        /// <summary>
        /// Wraps RefreshItemsAsync in Try, so load failures are handled there and do not escape to
        /// event handlers or commands.
        /// </summary>
        public async Task RefreshItems(bool reset)
        {
            await this.Try(async () =>
            {
                await this.RefreshItemsAsync(reset);
            }, "fail to refresh items");
        }
        #endregion

        #region Events
        /// <summary>
        /// Any change of group, filter or tag selection reloads from the first page.
        /// </summary>
        private async void OnGroupsSelectionChanged(object sender, EventArgs e) => await this.RefreshItems(true);

        private async void OnFiltersSelectionChanged(object sender, EventArgs e) => await this.RefreshItems(true);

        private async void OnTagsSelectionChanged(object sender, EventArgs e) => await this.RefreshItems(true);
        #endregion

        internal void LoadSettings()
        {
            // LibrarySettingModel is deserialized from the application settings under the kind's
            // key.
            var setting = SettingsHelper.LoadJsonSetting<LibrarySettingModel>(Settings.Default, this.settingKey, false);

            this.isPreviewVisible = setting.IsPreviewVisible;
            // Large layout is forced off in pagination mode, whatever was saved.
            this.isLargeLayout = this.isPagination ? false : setting.IsLargeLayout;
            this.historyKeywords = setting.HistoryKeywords;
            // The stored collection replaces the current one and is hooked so every history edit
            // is saved at once. Fields are set directly, so the three notifications below are
            // needed.
            this.historyKeywords.CollectionChanged += this.OnHistoryKeywordsCollectionChanged;

            this.RaisePropertyChanged(nameof(this.IsPreviewVisible));
            this.RaisePropertyChanged(nameof(this.IsLargeLayout));
            this.RaisePropertyChanged(nameof(this.HistoryKeywords));
        }

        internal void SaveSettings()
        {
            // Captures the current preview, layout and history; IsLargeLayout is saved as
            // currently shown, which is false in pagination mode.
            var setting = new LibrarySettingModel(this.IsPreviewVisible, this.IsLargeLayout, this.HistoryKeywords);
            SettingsHelper.SaveJsonSetting(Settings.Default, this.settingKey, setting, false);
        }

        private void OnHistoryKeywordsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => this.SaveSettings();

        private async Task OnSearch()
        {
            await this.RefreshItems(true);
        }

        private void OnSetKeywordsThenSearch(string keywords)
        {
            this.Keywords = keywords;
            this.SearchCommand.Execute(null);
        }

        private async Task OnClearKeywords()
        {
            // A first press with text present clears it and reloads unfiltered results. A press
            // with the box already empty closes focus and the search panel.
            if (string.IsNullOrWhiteSpace(this.keywords))
            {
                this.IsSearchFocused = false;
                this.IsSearchPanelVisible = false;
            }
            else
            {
                this.Keywords = string.Empty;
                await this.RefreshItems(true);
            }
        }

        private async Task OnClearHistoryKeywords()
        {
            // Clearing also fires CollectionChanged, which saves the now empty history.
            await this.AsyncDispatcher.ExecuteOnMainThreadAsync(this.HistoryKeywords.Clear);
        }

        /// <summary>
        /// An empty or null query adds nothing to the history.
        /// </summary>
        private async Task SetKeywords(string newKeywords)
        {
            if (!string.IsNullOrEmpty(newKeywords))
                await this.AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    // A repeated query moves to the front instead of appearing twice. The list is
                    // capped at 10: with 10 entries, inserting a new one makes 11 and the oldest,
                    // last entry is dropped.
                    if (this.HistoryKeywords.Contains(newKeywords)) this.HistoryKeywords.Remove(newKeywords);
                    this.HistoryKeywords.Insert(0, newKeywords);
                    if (this.HistoryKeywords.Count > 10) this.HistoryKeywords.RemoveAt(this.HistoryKeywords.Count - 1);
                }, true);
        }

        private void OnSearchRelatedResource(string category)
        {
            this.Keywords = category;
            this.SearchCommand.Execute();
        }

        private async Task OnOpenShareLink(string url)
        {
            await this.Client.OpenUrl(url);
        }
    }

    public abstract partial class LibraryViewModel
    {
        /// <summary>
        /// Accepts either a bare IContent, or a two-item object array of IContent and file key
        /// string. The out values are null whenever the result is false.
        /// </summary>
        protected bool TryParseParameter(object parameter, out IContent content, out string fileKey)
        {
            content = null;
            fileKey = null;

            if (parameter is IContent single)
            {
                content = single;
                return true;
            }

            if (!(parameter is object[] values) || values.Length != 2) return false;

            if (!(values[0] is IContent item) || !(values[1] is string key)) return false;

            content = item;
            fileKey = key;
            return true;
        }

        /// <summary>
        /// The continuation sets Groups on the main thread. Unwrap makes the returned task finish
        /// only after that assignment, which InitializeViewModel's WhenAll relies on. If the fetch
        /// failed, task.Result rethrows its exception as an AggregateException.
        /// </summary>
        private Task LoadGroups(CancellationToken token, IMvxMainThreadAsyncDispatcher dispatcher)
        {
            // 获取分类数据
            return this.Client.GetContentGroups(this.Kind, token).ContinueWith(async task =>
            {
                await dispatcher.ExecuteOnMainThreadAsync(() => this.Groups = new ContentGroupsModel(task.Result), true);
            }, token).Unwrap();
        }

        private Task LoadFilters(CancellationToken token, IMvxMainThreadAsyncDispatcher dispatcher)
        {
            return this.Client.GetContentFilters(this.Kind, token).ContinueWith(async task =>
            {
                await dispatcher.ExecuteOnMainThreadAsync(() => this.Filters = new ContentFiltersModel(task.Result), true);
            }, token).Unwrap();
        }

        private Task LoadTags(CancellationToken token, IMvxMainThreadAsyncDispatcher dispatcher)
        {
            return this.Client.GetContentTags(this.Kind, token).ContinueWith(async task =>
            {
                await dispatcher.ExecuteOnMainThreadAsync(() => this.Tags = new ContentTagsModel(task.Result), true);
            }, token).Unwrap();
        }

        /// <summary>
        /// Skipped when Tags has not been loaded, since popular tags are matched against the tag
        /// tree.
        /// </summary>
        private Task LoadPopularTags(CancellationToken token, IMvxMainThreadAsyncDispatcher dispatcher)
        {
            if (this.tags == null) return Task.CompletedTask;

            return this.Client.GetContentPopularTags(this.Kind, token).ContinueWith(async task =>
            {
                await dispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    var item = task.Result;
                    if (item == null) return;

                    // The ids of the first layer of popular items are matched against the
                    // descendants of each loaded tag. This way PopularTags reuses the SelectorItem
                    // objects that already belong to Tags and does not create copies.
                    var firstLayerIds = item.Items.Select(child => child.Id).ToList();
                    var descendantItems = this.Tags.Items
                        .OfType<SelectorItem>()
                        .SelectMany(child => child.GetDescendantItems())
                        .Where(child => firstLayerIds.Contains(child.Id))
                        .OfType<SelectorItem>()
                        .ToList();

                    this.PopularTags = new SelectorItem(item.Id, item.Name, item.Icon, descendantItems);
                }, true);
            }, token);
        }

        private Task LoadPopularKeywords(CancellationToken token, IMvxMainThreadAsyncDispatcher dispatcher)
        {
            return this.Client.GetContentPopularKeywords(this.Kind, token).ContinueWith(async task =>
            {
                // A null response sets PopularKeywords to null.
                await dispatcher.ExecuteOnMainThreadAsync(() => this.PopularKeywords = task.Result?.Items, true);
            }, token);
        }

        /// <summary>
        /// Loads one page of contents for the current keywords and selections. In pagination mode
        /// that page replaces Contents. In scroll mode it is appended, or it replaces the list on
        /// reset.
        /// </summary>
        protected async Task RefreshItemsAsync(bool reset)
        {
            // Reset always goes to page 1. Otherwise pagination reloads the current page and
            // scrolling asks for the next one. For example, scroll mode on page 2 requests page 3.
            var index = reset ? 1 : this.isPagination ? this.pageIndex : this.pageIndex + 1;
            this.PageIndex = index;

            var size = this.PageSize;
            // The offset is in items: page 3 with a page size of 20 gives offset 40.
            var offset = (index - 1) * size;
            var query = this.Keywords ?? string.Empty;
            // With no group selected, the first item of the first group is used. The id stays null
            // when no groups exist.
            var groupId = this.Groups?.SelectedItem?.Id ?? this.Groups?.Items?.FirstOrDefault()?.Items?.FirstOrDefault()?.Id;
            var filterIds = this.Filters?.SelectedItems?.Select(item => item.Id).ToList() ?? new List<string>();
            // Tag ids are sent as "parentId.id", e.g. "color.red". A tag with no parent becomes
            // ".red" because null concatenates as empty.
            var tagIds = this.Tags?.SelectedItems?.Select(item => item.Parent?.Id + "." + item.Id).ToList() ?? new List<string>();

            try
            {
                var result = await this.Client.GetContents(this.Kind, offset, size, query, groupId, filterIds, tagIds);
                var items = result?.Items?.Select(content => new ContentModel(content)).ToList();

                if (items != null)
                {
                    await this.AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
                    {
                        if (this.isPagination)
                        {
                            // Pagination gives the view a new collection instance. Scroll mode
                            // mutates the existing one so already loaded items stay in place.
                            this.Contents = new ObservableCollection<object>(items);
                            return;
                        }

                        if (reset) this.contents.Clear();

                        foreach (var item in items) this.contents.Add(item);
                    }, true);
                }

                var total = result?.Total ?? 0;
                // A missing or non-positive ViewTotal falls back to 5000, which caps how many
                // items can be paged to. For example, total 12345 with no ViewTotal gives count
                // 5000. With size 20 that makes 250 pages, while the count text still shows 12345.
                var viewTotal = result?.ViewTotal > 0 ? result.ViewTotal : 5000;
                var count = Math.Min(total, viewTotal);

                this.PageCount = (int)Math.Ceiling((double)count / size);
                this.PageIndexStringFormat = string.Format(Resources.Library_PageIndexStringFormat, this.PageCount);
                this.PageCountString = string.Format(Resources.Library_PageCountStringFormat, total);
                this.NoMoreContent = result?.NoMore;
                this.EmptyContent = result?.Empty;
            }
            finally
            {
                // The finally block also runs when GetContents throws. The search UI closes and
                // the query still enters the history.
                this.IsSearchFocused = false;
                this.IsSearchPanelVisible = false;

                await this.SetKeywords(query);

                // Advertisements and tracking run on the thread pool and are not awaited, so the
                // refresh does not wait for them. They receive the same query values as the
                // content request.
                _ = Task.Run(() => this.LoadAdvertisements(offset, size, query, groupId, filterIds, tagIds));
                _ = Task.Run(() => this.TrackPage(filterIds, query, groupId));
            }
        }

        /// <summary>
        /// Failures are logged and swallowed, so a failed advertisement request never reaches the
        /// page load.
        /// </summary>
        private async Task LoadAdvertisements(int offset, int limit, string query, string groupId, List<string> filterIds, List<string> tagIds)
        {
            try
            {
                var advertisements = await this.Client.GetContentAdvertisements(this.Kind, offset, limit, query, groupId, filterIds, tagIds);
                await this.OnInjectAdvertisements(advertisements?.Items);
            }
            catch (Exception exception)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(exception, "fail to get content advertisement");
            }
        }

        private async Task TrackPage(List<string> filterIds, string query, string groupId)
        {
            var filterCategory = string.Join(",", filterIds);
            // Tag ids are read live from Tags without their parent prefix, so they may differ from
            // the ids sent with the content request.
            var tagCategory = this.Tags?.SelectedItems != null
                ? string.Join(",", this.Tags?.SelectedItems.Select(item => item.Id))
                : string.Empty;
            var queryValue = query.Replace(" ", "+");
            // For example, filters ["a","b"], tag "t" and query "red car" give query "red+car" and
            // category "a,b+t". Blank parts are dropped, and with none left there is no query
            // string.
            var category = string.Join("+", new List<string> { filterCategory, tagCategory }.Where(item => !string.IsNullOrWhiteSpace(item)));

            var parameters = new Dictionary<string, string>
            {
                { "query", queryValue },
                { "category", category }
            }.Where(valuePair => !string.IsNullOrWhiteSpace(valuePair.Value)).ToList();

            var queryString = parameters.Any() ? "?" + string.Join("&", parameters.Select(parameter => parameter.Key + "=" + parameter.Value)) : string.Empty;

            // Needs ParentViewModel to be assigned. A null groupId leaves an empty segment, e.g.
            // "/<parent id>/<Kind>/?query=red+car".
            this.url = $"/{this.ParentViewModel.GetId()}/{this.Kind}/{groupId}{queryString}";

            await this.TrackViewModel();
        }
    }
}
