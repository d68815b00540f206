using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Models
{
    /// <summary>
    /// Dialog model with a typed MvvmCross parent, exposing Index plus HasSave, AutoClose and
    /// IsRestartRequired flags.
    /// </summary>
    public interface IMetroSettingsModel : IMetroDialogModel, ISupportParentViewModel<IMvxViewModel>
    {
        int Index { get; }

        bool HasSave { get; }

        bool AutoClose { get; }

        bool IsRestartRequired { get; }
    }
}
