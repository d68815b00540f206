/*
 * Backs the design tools settings dialog, holding the auto-start flag, the header and help
 * visibility flags, a Unit value and which module kinds are checked. The constructor builds one
 * selector per DesignToolsKind value. InitializeViewModel loads the stored UserSettings into the
 * properties and marks the selectors. SaveCommand turns the current state into a new UserSettings,
 * writes it, publishes a DesignToolsSettingsMessage carrying it, and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.ViewModels.Modules;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;


namespace garriTra.Plugins.DesignTools.ViewModels
{
    public class DesignToolsSettingsViewModel : MetroDialogModel
    {
        #region Private Members

        private bool _isAutoStart;
        private bool _isHeaderVisible;
        private bool _isHelpVisible;
        private IMvxCommand _saveCommand;
        private Unit _unit;
        private readonly Type _unitType = typeof(Unit);
        private readonly ObservableCollection<DesignToolsKindSelector> _designToolsKinds;

        #endregion

        #region Constructor

        public DesignToolsSettingsViewModel()
        {
            //Create a list of DesignToolsKinds 
            IEnumerable<DesignToolsKindSelector> selectors = from DesignToolsKind kind in Enum.GetValues(typeof(DesignToolsKind))
                                                             select new DesignToolsKindSelector(kind);

            // One selector per module kind, in kind order; checked states are
            // filled in later by InitializeViewModel.
            _designToolsKinds = new ObservableCollection<DesignToolsKindSelector>(selectors);
        }

        #endregion

        #region Public Properties

        public bool IsAutoStart
        {
            get => _isAutoStart;
            set => SetProperty(ref _isAutoStart, value);
        }

        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            set => SetProperty(ref _isHeaderVisible, value);
        }

        public bool IsHelpVisible
        {
            get => _isHelpVisible;
            set => SetProperty(ref _isHelpVisible, value);
        }

        public Type UnitType => _unitType;

        public Unit Unit
        {
            get => _unit;
            set => SetProperty(ref _unit, value);
        }

        public ObservableCollection<DesignToolsKindSelector> DesignToolsKinds => _designToolsKinds;

        /// <summary>
        /// Created on first access and reused afterwards, so every binding gets the same command
        /// instance.
        /// </summary>
        public IMvxCommand SaveCommand => _saveCommand ??
                          (_saveCommand = new MvxCommand(Save));

        #endregion

        #region Public Methods

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            var settings = UserSettings.Load();

            IsAutoStart = settings.IsAutoStart;
            IsHelpVisible = settings.IsHelpVisible;
            IsHeaderVisible = settings.IsHeaderVisible;
            Unit = settings.Unit;

            foreach (var selector in DesignToolsKinds)
            {
                // A null kind list checks every selector, and an empty list unchecks them all;
                // otherwise a kind is checked only if the list contains it.
                selector.IsSelected = settings.VisibilityKinds == null || settings.VisibilityKinds.Contains(selector.Value);
            }
        }

        #endregion

        #region Private Methods

        private void Save()
        {
            // Builds a fresh settings object from the current bound values rather than editing the
            // loaded one; only checked kinds go into the list, in the enum order of
            // DesignToolsKinds.
            var settings = new UserSettings(IsAutoStart, IsHeaderVisible, IsHelpVisible, Unit, DesignToolsKinds.Where(t => t.IsSelected).Select(t => t.Value).ToList());

            settings.Save();

            // The message is published through the main-thread dispatcher so subscribers receive
            // it on the main thread; the Close call below does not wait for this dispatch.
            Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(this, new DesignToolsSettingsMessage(this, settings), null);
            }, true);

            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this, default(CancellationToken));
        }

        #endregion
    }
}
