/*
 * Dialog view model that shows one of three child views depending on the state of the ZoomIt
 * executable. InitializeViewModel checks the executable at its fixed path and builds the
 * not-exist, installed and file-add children through the IoC container. It gives each child a back
 * reference to this dialog and selects the child whose ZoomItKind matches. SetViewState can switch
 * the shown child later, and FinishCommand publishes a not-ready ZoomItMessage before closing the
 * dialog.
 */
using garriTra.Plugins.ZoomIt.Helpers;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Plugins.ZoomIt.Properties;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItViewModel : MetroDialogModel
    {
        private IMvxCommand _finishCommand;

        private BasicZoomItViewModel _selectedZoomItModel;
        private ObservableCollection<BasicZoomItViewModel> _zoomItModels;
        private ZoomItKind _zoomItKind;

        public ObservableCollection<BasicZoomItViewModel> ZoomItModels
        {
            get => _zoomItModels;
            set => SetProperty(ref _zoomItModels, value);
        }

        public BasicZoomItViewModel SelectedZoomItModel
        {
            get => _selectedZoomItModel;
            // The old child is finalized before the swap and the new one initialized after it;
            // assigning null only finalizes the current child.
            set
            {
                _selectedZoomItModel?.FinalizeViewModel();
                SetProperty(ref _selectedZoomItModel, value);
                _selectedZoomItModel?.Initialize();
            }
        }

        public ZoomItKind ZoomItKind
        {
            get => _zoomItKind;
            set => _zoomItKind = value;
        }

        /// <summary>
        /// Created on first access and then reused, so bindings always get the same command
        /// instance.
        /// </summary>
        public IMvxCommand FinishCommand =>
            _finishCommand ?? (_finishCommand = new MvxCommand(DoFinishCommand));

        public void SetViewState(ZoomItKind kind)
        {
            ZoomItKind = kind;
            // Needs ZoomItModels to be set first. If no child has this kind, the selection becomes
            // null after the current child is finalized.
            SelectedZoomItModel = ZoomItModels.FirstOrDefault(model => model.ZoomItKind == kind);
        }

        public override async Task InitializeViewModel()
        {
            Header = Resources.RibbonButtonZoomIt_Label;
            await base.InitializeViewModel();
            var filePath = ZoomItHelper.GetFilePath();

            // A file that exists but reports another product name also counts as NotExist.
            ZoomItKind = ZoomItKind.NotExist;
            if (ZoomItHelper.Validate(filePath))
            {
                ZoomItKind = ZoomItKind.Installed;
            }

            var notExistVm = Mvx.IoCProvider.IoCConstruct<ZoomItNotExistViewModel>();
            var installedVm = Mvx.IoCProvider.IoCConstruct<ZoomItInstalledViewModel>();
            var exeAddVm = Mvx.IoCProvider.IoCConstruct<ZoomItFileAddViewModel>();

            ZoomItModels = new ObservableCollection<BasicZoomItViewModel>
            {
                notExistVm,
                installedVm,
                exeAddVm
            };

            foreach (var model in ZoomItModels)
            {
                // Assigned before SetViewState, so every child has its parent by the time the
                // selection calls its Initialize.
                model.ParentViewModel = this;
            }

            SetViewState(ZoomItKind);
        }

        private void DoFinishCommand()
        {
            // The message goes out with Ready false before the dialog closes.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ZoomItMessage(this, false));
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
        }
    }
}
