/*
 * Copies the selected shapes into a shared store and later pastes them onto slides. Copy reads the
 * PNG stream from the selection's clipboard data as a preview image. It then hands the shape range
 * to the singleton copy-paste manager and clears the selection. Paste sends the selected slides
 * and the slide in view to the manager. Both steps run inside the parent view model's
 * undo-and-activate wrapper.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using MvvmCross.Commands;
using MvvmCross.Logging;
using garriTra.Helpers.DialogHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Clipboard;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// 复制粘贴模块ViewModel
    /// </summary>
    public class ClipboardViewModel : BasicViewModel
    {
        #region Fields

        private readonly CopyPasteShapesManager _copyPasteShapesManager;
        private readonly IMvxLog _logger;
        private BitmapImage _clipboardImage;
        private IMvxCommand _copyShapesCommand;
        private IMvxCommand _pasteShapesCommand;

        #endregion

        #region Constructors

        /// <inheritdoc />
        /// <summary>
        /// 初始化一个<see cref="ClipboardViewModel" />实例
        /// </summary>
        public ClipboardViewModel(IMvxLog log) : base(DesignToolsKind.Clipboard)
        {
            _logger = log;
            // The manager is a singleton, so the copied shapes live in state shared with every
            // other holder of the instance, not in this view model.
            _copyPasteShapesManager = CopyPasteShapesManager.Instance;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Preview of the last copy. It changes only when the copied data carries a PNG stream;
        /// otherwise the earlier image remains.
        /// </summary>
        public BitmapImage ClipboardImage
        {
            get => _clipboardImage;
            set => SetProperty(ref _clipboardImage, value);
        }

        #endregion

        #region Command

        /// <summary>
        /// 复制图形命令
        /// </summary>

        public IMvxCommand CopyShapesCommand => _copyShapesCommand ?? (
            _copyShapesCommand = new MvxAsyncCommand(
                async () =>
                {
                    void CopyClipboardTask()
                    {
                        var temp =
                            ClipboardShapeHelper.GetClipboardDataObject(ParentViewModel.ShapeRange)
                                .GetData("PNG") as MemoryStream;
                        // If the data has no PNG entry or holds another type, the as-cast yields
                        // null and the preview is left unchanged.
                        if (temp != null) ClipboardImage = BitmapImageHelper.BitmapFormMemoryStream(temp);
                        _copyPasteShapesManager.CopyShapes(ParentViewModel.ShapeRange);
                        // ActiveWindow may be null, in which case the selection is left as it is.
                        ParentViewModel.ActiveWindow?.Selection.Unselect();
                    }

                    await ParentViewModel.HandleWithUndoAndActive(CopyClipboardTask, "fail to copy shapes");
                }, () => ParentViewModel.IsShapeSelected));

        /// <summary>
        /// 粘贴命令
        /// </summary>
        public IMvxCommand PasteShapesCommand => _pasteShapesCommand ?? (_pasteShapesCommand = new MvxAsyncCommand(
                async () =>
                {
                    void PasteShapeTask()
                    {
                        // 获取活动文档窗口
                        var activeWindow = ParentViewModel.ActiveWindow;
                        // 获取选中形状的页面
                        if (activeWindow != null)
                        {
                            // The slides picked in the selection become the paste targets. The
                            // slide currently in view is passed to the manager alongside them.
                            var temp = SlideHelper.GetSelectedSlideRange(activeWindow.Selection);
                            // 获取当前视图的页面
                            var activeSlide = SlideHelper.GetViewSlide(activeWindow);
                            try
                            {
                                _copyPasteShapesManager.PasteShapesToSlideRange(temp, activeSlide);
                            }
                            catch (Exception e)
                            {
                                _logger.Error(e, "fail to paste shapes");
                                // The failure is handled here and does not reach the wrapper. It
                                // is logged and the stored shapes are dropped. The availability
                                // check is then raised again so the paste button reflects the
                                // emptied store.
                                _copyPasteShapesManager.ClearOriginalShapes();
                                PasteShapesCommand.RaiseCanExecuteChanged();
                            }
                        }
                    }

                    await ParentViewModel.HandleWithUndoAndActive(PasteShapeTask, "fail to paste shapes");
                },
                () =>
                {
                    var activeWindow = ParentViewModel.ActiveWindow;
                    // Paste is offered only when there is an active window, the manager holds
                    // copied shapes and that window shows a slide.
                    return activeWindow != null &&
                           _copyPasteShapesManager.HasOriginalShapes
                           && SlideHelper.GetViewSlide(activeWindow) != null;
                }));

        #endregion
    }
}
