/*
 * Builds the main window's menu list by finding the MvvmCross-creatable subclasses of
 * MenuViewModel in this assembly, building each through the IoC container and sorting them by
 * Kind. Menus with a view become the selected menu, while menus without one only run their OnClick
 * action. The ListBox selection handler then sets the list back to the stored menu, so the list
 * never rests on a view-less entry. InitializeViewModel links and initializes each menu, then
 * loads up to three social icons. FinalizeViewModel tears the menus down before the base does.
 */
using garriTra.App.Helpers;
using garriTra.App.ViewModels.Menus;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Properties;
using MahApps.Metro.Controls;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.App.ViewModels
{
    public class MainViewModel : MetroDialogModel
    {
        public MainViewModel()
        {
            Header = Resources.lorneRix;
            var menus = GetType().Assembly.CreatableTypes()
                .Where(type => type.IsSubclassOf(typeof(MenuViewModel)))
                .Select(type => Mvx.IoCProvider.IoCConstruct(type))
                .OfType<MenuViewModel>()
                .OrderBy(model => model.Kind)
                .ToList();
            _menus = new ObservableCollection<MenuViewModel>(menus);
            // The first menu after sorting is selected, or null when none was found.
            _selectedMenu = Menus.FirstOrDefault();
        }

        public ObservableCollection<MenuViewModel> Menus => _menus;

        public MenuViewModel SelectedMenu
        {
            get => _selectedMenu;
            set
            {
                // A view-less menu's action is started without being awaited and leaves
                // _selectedMenu unchanged. The notification still fires, so bindings read the old
                // menu back.
                if (!value.HasView)
                    value.OnClick().ConfigureAwait(false);
                else
                    _selectedMenu = value;
                RaisePropertyChanged(nameof(SelectedMenu));
            }
        }

        public ObservableCollection<ISocialIcon> Socialites
        {
            get => _socialites;
            set => SetProperty(ref _socialites, value);
        }

        public IMvxCommand<RoutedEventArgs> ListBoxOnLoadedCommand =>
            _listBoxOnLoadedCommand ??= new MvxCommand<RoutedEventArgs>(e =>
            {
                // Keeps the list box that raised Loaded so its SelectionChanged can be handled.
                _listBox = e.Source as ListBox;
                if (_listBox != null) _listBox.SelectionChanged += ListBox_SelectionChanged;
            });

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the initial selection, where nothing was removed, and the nested change raised
            // by the assignment below.
            if (e.RemovedItems.Count < 1 || _isChangedCurrentMenu) return;
            _isChangedCurrentMenu = true;
            // Sets the list to whatever the SelectedMenu setter kept, which undoes a click on a
            // view-less menu.
            _listBox.SelectedValue = _selectedMenu;
            _isChangedCurrentMenu = false;
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            foreach (var menu in Menus)
            {
                menu.ParentViewModel = this;
                await menu.InitializeViewModel();
            }

            try
            {
                // Only the first three icons are kept. Any failure is swallowed and leaves
                // Socialites as it was.
                var socialites = SocialitesHelper.GetSocialites().Take(3).ToList();
                Socialites = new ObservableCollection<ISocialIcon>(socialites);
            }
            catch (Exception e)
            {
                // ignored
            }
        }

        public override async Task FinalizeViewModel()
        {
            // Menus are finalized before the base, the reverse of the order used in
            // InitializeViewModel.
            foreach (var menu in Menus) await menu.FinalizeViewModel();
            await base.FinalizeViewModel();
        }

        #region Private

        private readonly ObservableCollection<MenuViewModel> _menus;
        private ListBox _listBox;
        private MvxCommand<RoutedEventArgs> _listBoxOnLoadedCommand;
        private MenuViewModel _selectedMenu;
        private ObservableCollection<ISocialIcon> _socialites;
        private bool _isChangedCurrentMenu;

        #endregion
    }
}
