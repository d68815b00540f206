/*
 * Base for a flyout of upload item view models of type T. The constructor builds every creatable
 * subclass of T in this assembly through the IoC container. It keeps those whose MinVersion the
 * host application meets, sorts them by Kind and puts a null entry first. Navigate chooses
 * CurrentItem, whose setter opens the chosen item, closes the previous one and records a page
 * view. RefreshPermissions and RefreshSpace push visibility and the selected space into each
 * non-null item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.IoC;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Models;
using garriTra.Plugins.Libraries.ViewModels;
using MvvmCross;

namespace garriTra.Plugins.Libraries.Models
{
    public abstract class UploadItemsViewModel<T> : MetroFlyoutModel, IUploadItemsViewModel
        where T : class, IUploadItemViewModel
    {
        private readonly IClient _client;
        private T _currentItem;
        private bool _isLoaded;

        private readonly ObservableCollection<T> _items;

        private IUploadsViewModel _parentViewModel;

        private readonly UploadItemsKind _kind;

        protected UploadItemsViewModel(UploadItemsKind kind)
        {
            _kind = kind;
            var version = VersionHelper.GetVersion(Mvx.IoCProvider.Resolve<IAddin>().Application);

            // Every subclass is constructed before the version filter runs, so items too new for
            // the host are built and then dropped.
            var modelTypes = GetType().Assembly.CreatableTypes()
                .Where(type => type.IsSubclassOf(typeof(T)))
                .Select(type => Mvx.IoCProvider.IoCConstruct(type))
                .OfType<T>()
                .OrderBy(model => model.Kind)
                .Where(model => (int)version >= (int)model.MinVersion)
                .ToList();

            // Items therefore always starts with null, and code that works on real items goes
            // through NotNullItems.
            modelTypes.Insert(0, null);

            _items = new ObservableCollection<T>(modelTypes);
            _client = Mvx.IoCProvider.Resolve<IClient>();
        }

        protected bool IsLoaded
        {
            get => _isLoaded;
            set => _isLoaded = value;
        }

        public ObservableCollection<T> Items => _items;

        protected List<T> NotNullItems => Items.Where(model => model != null).ToList();

        public T CurrentItem
        {
            get => _currentItem;
            set
            {
                if (_currentItem != null)
                {
                    _currentItem.IsOpen = false;
                }

                SetProperty(ref _currentItem, value);

                if (value != null)
                {
                    value.IsOpen = true;
                    TrackViewModel().ConfigureAwait(false);
                }
            }
        }

        public IUploadsViewModel ParentViewModel
        {
            get => _parentViewModel;
            set => _parentViewModel = value;
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // The IsLoaded guard makes the parent assignment happen once, so a ParentViewModel set
            // after the first call is not passed to the items.
            if (!IsLoaded)
            {
                foreach (var item in NotNullItems)
                {
                    item.ParentViewModel = ParentViewModel;
                }

                IsLoaded = true;
            }
        }

        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
        }

        public UploadItemsKind Kind => _kind;

        public override async Task TrackViewModel()
        {
            if (CurrentItem != null)
            {
                // The path is the parent's selected group kind and this item's kind joined by a
                // slash. ParentViewModel must be set by now, since it is dereferenced without a
                // check.
                var path = $"{ParentViewModel.SelectedUploadItems.Kind}/{CurrentItem.Kind}";
                _client.Tracker?.TrackPage(path);

                await Task.CompletedTask;
            }
        }

        public Task Navigate(ContentKind? type = null)
        {
            // With no argument the current item's kind is reused, so calling again keeps the same
            // page while it is still visible. Otherwise the first visible item in Kind order is
            // chosen, and CurrentItem stays unchanged when no item is visible.
            var kind = (type ?? CurrentItem?.Kind);

            var models = NotNullItems.Where(item => item.Visible).ToList();

            var model = models.FirstOrDefault(item => item.Kind == kind) ?? models.FirstOrDefault();

            if (model != null)
            {
                CurrentItem = model;
            }

            return Task.FromResult(model);
        }

        public async Task RefreshPermissions(IUserPermissions permissions)
        {
            var upload = permissions?.Upload;

            foreach (var model in NotNullItems)
            {
                // A null upload list leaves every item visible.
                model.Visible = upload == null || upload.Contains(model.Kind);
            }

            await Task.CompletedTask;
        }

        public async Task RefreshSpace(IUploadSpace space)
        {
            var selectedSpaceId = space?.Id;

            foreach (var model in NotNullItems)
            {
                model.SelectedSpaceId = selectedSpaceId;

                // Items reload one after another, each awaited before the next starts.
                await model.Reload();
            }
        }

        public bool IsNavigated(ContentKind? type = null)
        {
            // Called with no argument, this is true when no item is selected, because a null
            // CurrentItem gives a null kind.
            return CurrentItem?.Kind == type;
        }
    }
}
