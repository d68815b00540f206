using garriTra.Controls.Models;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Plugins.PictureLibrary.Models;
using garriTra.Plugins.PictureLibrary.Properties;
using garriTra.Plugins.PictureLibrary.Views;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Plugins.PictureLibrary.ViewModels
{
    /// <summary>
    /// 图片上传: 图片库的上传面板
    /// </summary>
    public class UploadPictureViewModel : UploaderViewModel
    {
        public UploadPictureViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            Header = Resources.RibbonButtonUploadPictures_Label;
            ViewType = typeof(UploadPictureView);
            ResourceType = ContentType.Picture;
            UniformLayout = UiSettings.UploaderUniformLayout;
        }
    }
}
