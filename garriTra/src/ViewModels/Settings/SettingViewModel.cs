/*
 * Abstract base for settings flyouts, adding a settable ParentViewModel that subclasses such as
 * the proxy settings view model close after saving.
 */
using garriTra.Theme.Extensions.Core;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace garriTra.ViewModels.Settings
{
    /// <summary>
    /// garriTra.ViewModels.Settings.SettingViewModel
    /// </summary>
    public abstract class SettingViewModel : MetroFlyoutModel, ISupportParentViewModel
    {
        public IMvxViewModel ParentViewModel { get; set; }
    }
}
