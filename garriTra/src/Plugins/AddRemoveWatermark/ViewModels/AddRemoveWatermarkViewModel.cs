/*
 * Holds the dialog's two child view models, one for adding and one for removing a watermark, and
 * tracks which one is selected. Both children are built through the IoC container so their
 * constructor dependencies are injected. The two properties go through SetProperty, so bound views
 * are told when either the selection or the collection is replaced.
 */
using garriTra.Plugins.AddRemoveWatermark.Views;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public class AddRemoveWatermarkViewModel : MetroFuncDialogModel
    {
        public AddRemoveWatermarkViewModel()
        {
            Title = Properties.Resources.RibbonButtonAddRemoveWatermark_Label;
            AddWatermarkViewModel addWatermarkViewModel = Mvx.IoCProvider.IoCConstruct<AddWatermarkViewModel>();
            RemoveWatermarkViewModel removeWatermarkViewModel = Mvx.IoCProvider.IoCConstruct<RemoveWatermarkViewModel>();
            WatermarkViewModels = new ObservableCollection<BasicWatermarkViewModel> { addWatermarkViewModel, removeWatermarkViewModel };
            // Gives each child a back-reference to this dialog before any of them can be selected.
            foreach (BasicWatermarkViewModel item in WatermarkViewModels)
                item.ParentViewModel = this;
            // Writes the backing field instead of the property, so no change notification fires
            // during construction; the add child is the initial selection.
            _SelectWatermarkViewModel = addWatermarkViewModel;
        }

        private BasicWatermarkViewModel _SelectWatermarkViewModel;

        public BasicWatermarkViewModel SelectWatermarkViewModel { get => _SelectWatermarkViewModel; set => SetProperty(ref _SelectWatermarkViewModel, value); }

        private ObservableCollection<BasicWatermarkViewModel> wvms;

        public ObservableCollection<BasicWatermarkViewModel> WatermarkViewModels { get => wvms; set => SetProperty(ref wvms, value); }
    }
}
