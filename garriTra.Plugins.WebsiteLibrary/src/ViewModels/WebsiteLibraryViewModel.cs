/*
 * Shows website content items in a MetroWindow, either as a tag-filtered library or one at a time
 * in a detail pane. The detail pane pairs an embedded WebBrowser with a QR code for the item's
 * link. RefreshAll opens a progress dialog, reloads tags and items, and fetches the announcement
 * and tutorial side lists once. CurrentIndex and CurrentItem are the shared state behind showing
 * an item, stepping previous and next across pages, and re-showing after a reload. The web-browser
 * loaded command has to run before any non-null CurrentItem is set, because that setter navigates
 * the captured browser.
 */
using GalaSoft.MvvmLight;
using garriTra.Plugins.WebsiteLibrary.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Tag;
using garriTra.Helpers.Converters;
using garriTra.Controls.Helpers;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Properties;

namespace garriTra.Plugins.WebsiteLibrary.ViewModels
{
    /// <summary>
    /// Builds on LibraryViewModel, which supplies Items, Tags, paging, Session and the open-link
    /// and page commands that this class extends.
    /// </summary>
    public class WebsiteLibraryViewModel : LibraryViewModel
    {
        private ObservableCollection<ItemModel> bulletinItems;
        /// <summary>
        /// Position of CurrentItem within the current page's Items; it is -1 when the shown item is
        /// not on that page.
        /// </summary>
        private int currentIndex;
        private ItemModel currentItem;
        private Visibility detailVisibility;
        private RelayCommand hideDetailCommand;
        private bool isDetailOpen;
        /// <summary>
        /// True until the first item refresh, which only selects a tag value instead of loading
        /// items.
        /// </summary>
        private bool isFirst;
        private bool isPreviewOpen;
        private RelayCommand nextItemCommand;
        private BitmapSource qrCodeBitmap;
        private RelayCommand<RoutedEventArgs> windowLoadedCommand;
        private RelayCommand<ItemModel> showDetailCommand;
        private RelayCommand showAllAnnouncementsCommand;
        private RelayCommand showAllTutorialsCommand;
        private RelayCommand previousItemCommand;
        private ObservableCollection<ItemModel> tutorialItems;
        private WebBrowser webBrowser;
        private RelayCommand<RoutedEventArgs> webBrowserLoadedCommand;
        private MetroWindow window;
        /// <summary>
        /// Window bounds captured when the detail pane opens, used to put the window back when it
        /// closes.
        /// </summary>
        private Rect windowSizeState;

        public WebsiteLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // The detail pane starts hidden, which matches isDetailOpen's default of false.
            detailVisibility = Visibility.Collapsed;
            isFirst = true;
            isPreviewOpen = true;

            Header = Properties.Resources.RibbonButtonWebsiteLibrary_Label.TrimEnd();
            ViewType = typeof(Views.WebsiteLibraryView);
            ResourceType = ContentType.Website;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                // Set returns false for an unchanged value, so the previous and next can-execute
                // state is only re-raised on a real change.
                if (!Set(() => CurrentIndex, ref currentIndex, value))
                    return;

                UpdateCommands();
            }
        }

        public ItemModel CurrentItem
        {
            get { return currentItem; }
            set
            {
                // An unchanged item stops here, so re-selecting the same item neither renavigates
                // nor reports usage again.
                if (!Set(() => CurrentItem, ref currentItem, value))
                    return;

                // A null item stops here, leaving the previous QR code and page in place.
                if (value == null)
                    return;

                QrCodeBitmap = UrlToQrCodeConverter.Generate(value.Link);
                webBrowser.Navigate(value.Link);
                // One "Show" usage report is sent for each distinct item made current.
                Session.ReportUsage(Id, "Show", CurrentItem.Id);
            }
        }

        public bool IsDetailOpen
        {
            get { return isDetailOpen; }
            set
            {
                if (!Set(() => IsDetailOpen, ref isDetailOpen, value))
                    return;

                // DetailVisibility mirrors IsDetailOpen, so the view can bind visibility directly.
                DetailVisibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public bool IsPreviewOpen
        {
            get { return isPreviewOpen; }
            set { Set(() => IsPreviewOpen, ref isPreviewOpen, value); }
        }

        public Visibility DetailVisibility
        {
            get { return detailVisibility; }
            set { Set(() => DetailVisibility, ref detailVisibility, value); }
        }

        public BitmapSource QrCodeBitmap
        {
            get { return qrCodeBitmap; }
            set { Set(() => QrCodeBitmap, ref qrCodeBitmap, value); }
        }

        public ObservableCollection<ItemModel> BulletinItems
        {
            get { return bulletinItems; }
            set { Set(() => BulletinItems, ref bulletinItems, value); }
        }

        public ObservableCollection<ItemModel> TutorialItems
        {
            get { return tutorialItems; }
            set { Set(() => TutorialItems, ref tutorialItems, value); }
        }

        public RelayCommand HideDetailCommand
        {
            // Each command is created lazily on first access and reused afterwards.
            get { return hideDetailCommand ?? (hideDetailCommand = new RelayCommand(ExecuteHideDetailCommand)); }
        }

        public RelayCommand<ItemModel> ShowDetailCommand
        {
            get { return showDetailCommand ?? (showDetailCommand = new RelayCommand<ItemModel>(ExecuteShowDetailCommand)); }
        }

        public RelayCommand ShowAllAnnouncementsCommand
        {
            get { return showAllAnnouncementsCommand ?? (showAllAnnouncementsCommand = new RelayCommand(ExecuteShowAllAnnouncementsCommand)); }
        }

        public RelayCommand ShowAllTutorialsCommand
        {
            get { return showAllTutorialsCommand ?? (showAllTutorialsCommand = new RelayCommand(ExecuteShowAllTutorialsCommand)); }
        }

        public RelayCommand<RoutedEventArgs> WindowLoadedCommand
        {
            get { return windowLoadedCommand ?? (windowLoadedCommand = new RelayCommand<RoutedEventArgs>(ExecuteWindowLoadedCommand)); }
        }

        public RelayCommand<RoutedEventArgs> WebBrowserLoadedCommand
        {
            get { return webBrowserLoadedCommand ?? (webBrowserLoadedCommand = new RelayCommand<RoutedEventArgs>(ExecuteWebBrowserLoadedCommand)); }
        }

        public RelayCommand PreviousItemCommand
        {
            get { return previousItemCommand ?? (previousItemCommand = new RelayCommand(ExecutePreviousItemCommand, CanExecutePreviousItemCommand)); }
        }

        public RelayCommand NextItemCommand
        {
            get { return nextItemCommand ?? (nextItemCommand = new RelayCommand(ExecuteNextItemCommand, CanExecuteNextItemCommand)); }
        }

        private void ExecuteWindowLoadedCommand(RoutedEventArgs o)
        {
            // Stays null if the source is not a MetroWindow; the resize handling in the show and
            // hide commands is then skipped.
            window = o.Source as MetroWindow;
        }

        private void ExecuteWebBrowserLoadedCommand(RoutedEventArgs o)
        {
            webBrowser = o.Source as WebBrowser;
            if (webBrowser == null)
                return;
            
            // The helper configures the browser once at load, before any item navigation.
            WebBrowserHelper.SetActiveXSilent(webBrowser, true);
        }

        private void ExecuteShowDetailCommand(ItemModel o)
        {
            if (o == null)
                return;

            IsDetailOpen = true;
            // IndexOf gives -1 for an item not on the current page, and both CanExecute checks
            // then disable previous and next.
            CurrentIndex = Items.IndexOf(o);
            CurrentItem = o;

            if (window == null)
                return;
            
            window.ResizeMode = ResizeMode.CanResizeWithGrip;
            window.ShowMaxRestoreButton = true;
            // ActualWidth and ActualHeight are snapshotted while the window is still at its
            // library size, so hiding the detail can restore them.
            windowSizeState = new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight);
        }

        private void ExecuteHideDetailCommand()
        {
            IsDetailOpen = false;

            if (window == null)
                return;

            window.ResizeMode = ResizeMode.NoResize;
            window.ShowMaxRestoreButton = false;
            // Leaving the maximized state first lets the Left, Top, Width and Height assignments
            // below take effect on a normal window.
            window.WindowState = WindowState.Normal;

            // If the size still equals the snapshot, the position is left as it is too.
            if (new Size(window.Width, window.Height) == windowSizeState.Size)
                return;

            window.Left = windowSizeState.Left;
            window.Top = windowSizeState.Top;
            window.Width = windowSizeState.Width;
            window.Height = windowSizeState.Height;
        }

        private void ExecuteShowAllTutorialsCommand()
        {
            if (Tags == null)
                return;

            // Selects the tutorials value in the first tag group. FirstOrDefault yields null when
            // no value has that id, which clears the selection; First throws if the tag groups are
            // empty.
            Tags.KeyValues.First().Value.SelectedValue = Tags.KeyValues.First().Value.Values.FirstOrDefault(x => x.Id == Properties.Resources.Tag_Tutorials);
        }

        private void ExecuteShowAllAnnouncementsCommand()
        {
            if (Tags == null)
                return;

            Tags.KeyValues.First().Value.SelectedValue = Tags.KeyValues.First().Value.Values.FirstOrDefault(x => x.Id == Properties.Resources.Tag_Announcements);
        }

        protected override async Task RefreshItemsAsync(bool resetIndex = false, bool refreshLimit = false)
        {
            // The source is owned by this block and handed to the progress helper along with its
            // token, so the dialog can cancel the load; it is disposed once the await finishes.
            using (var cts = new CancellationTokenSource())
            {
                var token = cts.Token;
                var settings = DialogCoordinatorHelper.GetNormalMetroDialogSettings();
                settings.CancellationToken = token;
                settings.ColorScheme = MetroDialogColorScheme.Accented;

                await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, ThisViewModel,
                    garriTra.Controls.Properties.Resources.Library_LoadingResources,
                    garriTra.Controls.Properties.Resources.PleaseBePatient,
                    async controller => await RefreshItemsAsync(resetIndex, token), 
                    String.Format(Properties.Resources.Progress_LoadingContentX, ResourceType), cts, settings);
            }
        }

        protected override async void RefreshAll()
        {
            using (var cts = new CancellationTokenSource())
            {
                var token = cts.Token;
                var settings = DialogCoordinatorHelper.GetNormalMetroDialogSettings();
                settings.CancellationToken = token;
                settings.ColorScheme = MetroDialogColorScheme.Accented;

                await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, ThisViewModel,
                    garriTra.Controls.Properties.Resources.Library_LoadingResources,
                    garriTra.Controls.Properties.Resources.PleaseBePatient,
                    async controller =>
                    {
                        // Items reload with a reset index only when RefreshTagsAsync reports true.
                        if (await RefreshTagsAsync(token))
                            await RefreshItemsAsync(true, token);

                        // The three newest announcements from offset 0 are fetched only while the
                        // list is null, so later refreshes reuse them; a null response leaves it
                        // null and a later RefreshAll tries again.
                        if (BulletinItems == null)
                            BulletinItems = (await GetItemsAsync(Properties.Resources.Tag_Announcements, 0, 3, token))?.Items;

                        // Seven tutorials are fetched under the same fetch-once rule.
                        if (TutorialItems == null)
                            TutorialItems = (await GetItemsAsync(Properties.Resources.Tag_Tutorials, 0, 7, token))?.Items;
                    }, 
                    String.Format(Properties.Resources.Progress_LoadingContentX, ResourceType), cts, settings);
            }
        }

        protected override async Task RefreshItemsAsync(bool resetIndex, CancellationToken token)
        {
            // Without loaded tags there is nothing to filter by, so nothing loads.
            if (Tags?.Values == null)
                return;

            // On the first call only the first value of the first tag group is selected, and no
            // items are loaded; every later call goes through the base load.
            if (isFirst)
            {
                Tags.KeyValues.First().Value.SelectedValue = Tags.KeyValues.First().Value.Values.FirstOrDefault();
                isFirst = false;
                return;
            }

            await base.RefreshItemsAsync(resetIndex, token);

            // After a load, the item at CurrentIndex is shown on the UI thread, which is how
            // paging by previous or next lands on the right item.
            DispatcherHelper.CheckBeginInvokeOnUI(ShowCurrentItem);
        }

        private async Task<ItemsResponseModel> GetItemsAsync(string tag, int start, int size, CancellationToken token)
        {
            // Search request with empty query text, only the given tag, and the current Sort and
            // Group.
            var model = new SearchRequestModel(start, size, String.Empty, new List<string>{ tag }, Sort, Group);
            return await Session.GetContentItems(ResourceType, model, token);
        }

        protected override void ExecuteOpenLinkCommand(ItemModel model)
        {
            base.ExecuteOpenLinkCommand(model);
            // Opening an item's link also closes the detail pane and restores the window.
            HideDetailCommand.Execute(null);
        }

        private void UpdateCommands()
        {
            PreviousItemCommand.RaiseCanExecuteChanged();
            NextItemCommand.RaiseCanExecuteChanged();
        }

        private void ExecutePreviousItemCommand()
        {
            // Queued on the UI thread because the step may change pages and touch the browser.
            DispatcherHelper.CheckBeginInvokeOnUI(PreviousTick);
        }

        private bool CanExecutePreviousItemCommand()
        {
            // Disabled only at the first item of page 1, for example PageIndex 2 with CurrentIndex
            // 0 stays enabled and moves back a page.
            return Items?.Count > 0 && CurrentIndex > -1 && !(PageIndex == 1 && CurrentIndex == 0);
        }

        private void ExecuteNextItemCommand()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(NextTick);
        }

        private bool CanExecuteNextItemCommand()
        {
            // Disabled only at the last item of the last page, for example PageIndex 3 of 3 with
            // CurrentIndex 9 of 10 items.
            return Items?.Count > 0 && CurrentIndex > -1 && !(PageIndex == PageCount && CurrentIndex == Items.Count - 1);
        }

        private void ShowCurrentItem()
        {
            if (!(Items?.Count > 0))
                return;
            
            // An index outside the reloaded page falls back to 0, for example 9 after a move to a
            // page holding only 4 items.
            if (CurrentIndex < 0 || CurrentIndex > Items.Count - 1)
                CurrentIndex = 0;

            CurrentItem = Items?[CurrentIndex];
            UpdateCommands();
        }

        private void PreviousTick()
        {
            var newIndex = CurrentIndex - 1;

            if (newIndex < 0)
            {
                // The index is set to the last position of the current page before the page
                // changes. For example, 10 items gives 9, so a reloaded page of 10 items shows its
                // last item.
                CurrentIndex = Items.Count - 1;
                PreviousPageCommand.Execute(null);
                return;
            }
            
            CurrentIndex = newIndex;
            CurrentItem = Items[newIndex];
        }

        private void NextTick()
        {
            var newIndex = CurrentIndex + 1;

            if (newIndex >= Items.Count)
            {
                // The first item of the next page becomes the target once that page loads.
                CurrentIndex = 0;
                NextPageCommand.Execute(null);
                return;
            }

            CurrentIndex = newIndex;
            // Within a page the item changes directly, with no reload.
            CurrentItem = Items[newIndex];
        }
    }
}
