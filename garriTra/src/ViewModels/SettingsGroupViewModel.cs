/*
 * Wraps one group of settings pages, pairing the UI elements it shows with the models that hold
 * their values. The models are initialized once, one after another in list order, the first time
 * LoadContent runs. Saving finalizes every model in order, navigates to ParentViewModel if any
 * model asks for a restart, and then shows a toast.
 */
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace garriTra.ViewModels
{
    public class SettingsGroupViewModel : MetroFlyoutModel, ISupportParentViewModel
    {
        private IMvxCommand _saveSettingsCommand;
        private readonly List<FrameworkElement> _children;
        private readonly List<IMetroSettingsModel> _models;
        private readonly bool _isSaveVisible;
        private IMvxViewModel _parentViewModel;
        private bool _isSelected;
        public SettingsGroupViewModel(List<FrameworkElement> children, List<IMetroSettingsModel> models)
        {
            _children = children;
            _models = models;
            // The save button's visibility is computed once here, so later changes to a model's
            // HasSave are not reflected.
            _isSaveVisible = models.Any(model => model.HasSave);
        }

       
        public List<FrameworkElement> Children => _children;
        private List<IMetroSettingsModel> Models => _models;
        public bool IsSaveVisible => _isSaveVisible;
        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public IMvxCommand SaveSettingsCommand => _saveSettingsCommand ??= new MvxAsyncCommand(SaveSettings);
        public IMvxViewModel ParentViewModel { get => _parentViewModel; set => _parentViewModel = value; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// The pages of a group are initialized the first time the group is selected.
        /// </summary>
        public async void LoadContent()
        {
            if (IsInitialized)
            {
                return;
            }
            // The flag is set before awaiting, so a second call made while initialization is still
            // running returns early instead of initializing the models twice.
            IsInitialized = true;
            await InitializeViewModel();
        }
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            await InitializeModels();
        }

        /// <summary>
        /// Save user settings Async
        /// </summary>
        /// <returns></returns>
        private async Task SaveSettings()
        {
            await SaveModels();
            await ShowToastAsync("Settings saved", 3000);
        }

        private async Task InitializeModels()
        {
            foreach (var model in Models)
            {
                await model.InitializeViewModel();
            }
        }

        private async Task SaveModels()
        {
            foreach (var model in Models)
            {
                await model.FinalizeViewModel();
            }
            // The check runs only after every model has been finalized, so the toast appears after
            // any navigation.
            if (Models.Any(model => model.IsRestartRequired))
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(ParentViewModel);
            }
        }
    }
}
