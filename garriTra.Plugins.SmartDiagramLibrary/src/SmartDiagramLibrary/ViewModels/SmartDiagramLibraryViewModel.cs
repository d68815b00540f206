/*
 * Drives the smart-diagram library panel. Its two commands download a library item, insert it into
 * PowerPoint as a grouped shape and record a tracking event. Both run inside a progress dialog
 * keyed by the item's UniqueId and open a new undo entry first. If insertion fails, they delete
 * the downloaded file and rethrow. InsertSmartDiagram is the shared step: it rebuilds the shape
 * from the compressed file and names it after the item. It then either places the shape next to a
 * matching earlier shape or centres it on the slide, and copies it to the clipboard.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Models.Client;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Models.Report;
using garriTra.Plugins.SmartDiagramLibrary.Models;
using garriTra.Plugins.SmartDiagramLibrary.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;


namespace garriTra.Plugins.SmartDiagramLibrary.ViewModels
{
    /// <summary>
    /// SmartDiagramLibrary的视图模型，实现数据操作和命令
    /// </summary>
    public class SmartDiagramLibraryViewModel : LibraryViewModel
    {
        /// <summary>
        /// Backing fields for the two commands, which are created lazily on first access so that
        /// bindings always get the same instance.
        /// </summary>
        private RelayCommand<ItemModel> _insertToCurrentSlideCommand;

        private RelayCommand<ItemModel> _insertToNewSlideCommand;

        #region RelayCommands

        /// <summary>
        /// 插入至当前幻灯片命令
        /// </summary>
        public RelayCommand<ItemModel> InsertToCurrentSlideCommand =>
            _insertToCurrentSlideCommand ?? (_insertToCurrentSlideCommand = new RelayCommand<ItemModel>(InsertToCurrentSlide));

        /// <summary>
        /// 插入至新幻灯片命令
        /// </summary>
        public RelayCommand<ItemModel> InsertToNewSlideCommand =>
            _insertToNewSlideCommand ?? (_insertToNewSlideCommand = new RelayCommand<ItemModel>(InsertToNewSlide));

        #endregion

        /// <summary>
        /// 构造SmartDiagramLibraryViewModel
        /// </summary>
        /// <param name="dialogCoordinator"></param>
        /// <param name="host"></param>
        /// <param name="viewModel"></param>
        public SmartDiagramLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // 初始化属性
            Header = Properties.Resources.SmartDiagramLibrary;
            ViewType = typeof(SmartDiagramLibraryView);
            ResourceType = ContentType.SmartDiagram;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;
            // The editor shares this library's dialog coordinator, host and dialog owner.
            SmartDiagramEditorViewModel = new SmartDiagramEditorViewModel(dialogCoordinator, host, ThisViewModel);
        }

        /// <summary>
        /// 编辑器视图模型实例
        /// </summary>
        public SmartDiagramEditorViewModel SmartDiagramEditorViewModel { get; }

        /// <summary>
        /// 插入命令的具体实现
        /// </summary>
        /// <param name="o"></param>
        private async void InsertToCurrentSlide(ItemModel o)
        {
            // The same token goes to the dialog and to the download, so cancelling the dialog also
            // cancels the download; the source is disposed once the dialog's work finishes.
            using (var token = new CancellationTokenSource())
            {
                await this.DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Resources.Downloading,
                    Resources.PleaseBePatient, async controller =>
                    {
                        // 获取插入的幻灯片对象
                        var vSlide =
                            SlideHelper.GetViewSlide(ActiveWindow);

                        // With no slide in the active view, the command aborts before anything is
                        // downloaded.
                        if (vSlide == null)
                        {
                            throw new Exception(Resources.Library_ViewSlideError);
                        }

                        var id = o.Id;

                        // 已下载文件路径
                        var downloaded = await DownloadContent(id, o.FileNameExtension, null, false, token.Token);

                        // A blank path means nothing was downloaded, so nothing is inserted or
                        // tracked.
                        if (!String.IsNullOrWhiteSpace(downloaded))
                        {
                            try
                            {
                                // 添加新撤消实体
                                UndoHelper.NewUndoEntry(Application);
                                // The undo entry is opened just before insertion, so a single undo
                                // removes the inserted diagram.
                                InsertSmartDiagram(vSlide, o, downloaded).Select();
                            }
                            catch (Exception)
                            {
                                // Removing the file keeps a failed insertion from leaving a
                                // download behind, and the rethrow passes the error on to the
                                // progress dialog.
                                FileHelper.TryDeleteFile(downloaded);
                                throw;
                            }

                            // 客户端事件追踪
                            Host.Client.Tracker.TrackEvent(EventCategory.Library, EventAction.InsertToCurrent,
                                Id, id);
                        }
                    }, "IsLibraryDownloading" + o.UniqueId, token);
            }
        }

        /// <summary>
        /// 插入命令的具体实现
        /// </summary>
        /// <param name="o"></param>
        private async void InsertToNewSlide(ItemModel o)
        {
            using (var token = new CancellationTokenSource())
            {
                await this.DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Resources.Downloading,
                    Resources.PleaseBePatient, async controller =>
                    {
                        // 获取插入的幻灯片对象
                        var vSlide =
                            SlideHelper.GetViewSlide(ActiveWindow) as Slide;

                        // The "as Slide" cast yields null for a view slide that is not a Slide,
                        // because a Slide is needed to read its SlideIndex.
                        if (vSlide == null)
                        {
                            throw new Exception(Resources.Library_ViewSlideError);
                        }

                        var id = o.Id;

                        // 已下载文件路径
                        var downloaded = await DownloadContent(id, o.FileNameExtension, null, false, token.Token);

                        if (!String.IsNullOrWhiteSpace(downloaded))
                        {
                            try
                            {
                                // 添加新撤消实体
                                UndoHelper.NewUndoEntry(Application);
                                // The new blank slide goes directly after the current one; for
                                // example, current slide 3 gives a new slide at index 4.
                                var slide = ActivePresentation.Slides.Add(vSlide.SlideIndex + 1, PpSlideLayout.ppLayoutBlank);
                                var s = InsertSmartDiagram(slide, o, downloaded);
                                s.TrySelect(true);
                            }
                            catch (Exception)
                            {
                                FileHelper.TryDeleteFile(downloaded);
                                throw;
                            }

                            // 客户端事件追踪
                            Host.Client.Tracker.TrackEvent(EventCategory.Library, EventAction.InsertToNew,
                                Id, id);
                        }
                    }, "IsLibraryDownloading" + o.UniqueId, token);
            }
        }

        /// <summary>
        /// 插入SmartDiagram
        /// </summary>
        private static ShapeRange InsertSmartDiagram(object vSlide, ItemModel o, string downloaded)
        {
            // The downloaded file stores the shape data as a compressed string, which is read back
            // as text here.
            var json = CompressorHelper.ReadCompressedStringFromFile(downloaded);
            var range = ShapeXmlHelper.InsertGroupShape(vSlide, json, null);
            if (range == null) return null;
            // COM collections are 1-based, so index 1 is the first shape of the inserted range.
            var shape = range[1];
            // Naming the shape after the item lets a later insertion of the same item recognise it
            // as the neighbouring shape.
            shape.Name = o.UniqueId;
            // With the aspect ratio locked, setting only the width or height below scales the
            // other dimension in proportion.
            shape.LockAspectRatio = MsoTriState.msoTrue;

            var shapes = InvokeHelper.InvokeGetProperty<Shapes>(vSlide, PropertyNames.Shapes, true);

            // The second-to-last shape in the slide's collection is treated as an earlier copy of
            // this item when it has the same name. In that case the new shape is laid out next to
            // it instead of being centred.
            if (shapes.Count > 1 && shapes[shapes.Count - 1].Name == o.UniqueId)
            {
                var first = shapes[shapes.Count - 1];

                // Worked example: a 300×100 earlier shape at (50, 40) is wider than it is tall, so
                // the new shape goes below it at left 50, top 40+100+20=160, width 300. A
                // taller-than-wide shape instead gets the new one to its right with a 20-point gap
                // and the same height.
                if (first.Width > first.Height)
                {
                    shape.Left = first.Left;
                    shape.Top = first.Top + first.Height + 20;
                    shape.Width = first.Width;
                }
                else
                {
                    shape.Left = first.Left + first.Width + 20;
                    shape.Top = first.Top;
                    shape.Height = first.Height;
                }
            }
            else
            {
                // Passing msoTrue aligns the shape relative to the slide, so these two calls
                // centre it both horizontally and vertically.
                range.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                range.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
            }

            // Copying the range also puts the inserted diagram on the clipboard.
            range.Copy();
            return range;
        }

        /// <summary>
        /// 选择事件
        /// </summary>
        /// <param name="o"></param>
        private void SelectionChanged(Selection o)
        {
        }
    }
}
