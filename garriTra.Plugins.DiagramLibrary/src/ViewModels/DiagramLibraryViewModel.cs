/*
 * Exposes commands that download a diagram from the library and place it on a PowerPoint slide,
 * either the one in view or a new slide added right after it. Each of the four commands ends in
 * InsertFile, which runs under a progress dialog, downloads the content, reads the compressed
 * shape XML and inserts it as a group centred on the slide. RefreshItemsAsync reloads the items
 * and reads which variant tag is selected. That variant then decides which gallery image leads
 * each item and which key a later insert downloads, so a refresh must run before an insert for the
 * tag to count.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Models.Report;
using garriTra.Plugins.DiagramLibrary.Models;
using garriTra.Plugins.DiagramLibrary.Properties;
using garriTra.Plugins.DiagramLibrary.Views;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace garriTra.Plugins.DiagramLibrary.ViewModels
{
    public class DiagramLibraryViewModel : LibraryViewModel
    {
        private readonly string _copyrightKey;

        #region member

        private RelayCommand<ItemFile> _insertFileToCurrentSlideCommand;

        private RelayCommand<ItemFile> _insertFileToNewSlideCommand;

        private RelayCommand<ItemModel> _insertToCurrentSlideCommand;

        private RelayCommand<ItemModel> _insertToNewSlideCommand;
        private string _selectedVariantKey;

        #endregion

        #region ctor

        public DiagramLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // Passed on with ShapeXmlHelper.AddCopyright to each inserted group shape.
            _copyrightKey = "A09IspsgMPXgNr4813DqZmzlEisri6hDCdZrZFgewhxw4EMw3QP73n6e1msOEk6dHcyuw";
            Header = Resources.DiagramLibrary;
            ViewType = typeof(DiagramLibraryView);
            ResourceType = ContentType.Diagram;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;
            LoadSettings(Settings.Default, nameof(Settings.Default.Tags));
        }

        #endregion

        #region relay command

        /// <summary>
        /// Each command is built on first read and cached. The ItemModel commands wrap the model in
        /// an ItemFile, so all four share one insert path.
        /// </summary>
        public RelayCommand<ItemModel> InsertToCurrentSlideCommand
            => _insertToCurrentSlideCommand ?? (_insertToCurrentSlideCommand = new RelayCommand<ItemModel>(async o => await InsertFile(new ItemFile(o), false)));

        public RelayCommand<ItemModel> InsertToNewSlideCommand
            => _insertToNewSlideCommand ?? (_insertToNewSlideCommand = new RelayCommand<ItemModel>(async o => await InsertFile(new ItemFile(o), true)));

        public RelayCommand<ItemFile> InsertFileToCurrentSlideCommand
            => _insertFileToCurrentSlideCommand ?? (_insertFileToCurrentSlideCommand = new RelayCommand<ItemFile>(async o => await InsertFile(o, false)));

        public RelayCommand<ItemFile> InsertFileToNewSlideCommand
            => _insertFileToNewSlideCommand ?? (_insertFileToNewSlideCommand = new RelayCommand<ItemFile>(async o => await InsertFile(o, true)));

        #endregion

        #region async relay command

        private async Task InsertFile(ItemFile item, bool autoNewSlide = true)
        {
            // The source is handed to the progress helper and its token to the download. It is
            // disposed only once the awaited dialog call returns.
            using var tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;
            var id = item.Id;
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, ThisViewModel,
                Controls.Properties.Resources.Downloading, Controls.Properties.Resources.PleaseBePatient, async controller =>
                {
                    var tempObj = SlideHelper.GetViewSlide(ActiveWindow);
                    // A new slide is positioned relative to the viewed slide, so one is required.
                    // Inserting into the current view goes ahead with whatever object the view
                    // returns.
                    if (tempObj is not Slide && autoNewSlide)
                        throw new Exception(Controls.Properties.Resources.Library_SlideRangeError);

                    // The selected variant replaces the item key only when that key is
                    // "variant20". For example, with variant "3" selected, "variant20" becomes
                    // "3", while any other key, or any key with no variant selected, is kept.
                    var key = _selectedVariantKey == null ? item.Key : item.Key == "variant20" ? _selectedVariantKey : item.Key;

                    var filePath = await DownloadContent(id, key, token: token);
                    // An empty or blank path skips the insert and the tracking, and nothing is
                    // thrown.
                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        // Opened before the slide is added, so the new slide and the inserted
                        // shapes both follow this undo entry.
                        UndoHelper.NewUndoEntry(Application);
                        if (autoNewSlide)
                        {
                            var diagramIndex = ((_Slide)tempObj as Slide).SlideIndex;
                            // Inserted one position after the viewed slide. For example, from
                            // slide 3 the new title-only slide becomes slide 4.
                            var pptSlide = ActivePresentation.Slides.Add(diagramIndex + 1, PpSlideLayout.ppLayoutTitleOnly);
                            tempObj = pptSlide;
                        }

                        try
                        {
                            var diagramXml = CompressorHelper.ReadCompressedStringFromFile(filePath);
                            // The inserted group is tagged with the item id and then selected.
                            Helpers.SelectionHelper.ShapeRangeHelper.TrySelect(ShapeXmlHelper.InsertGroupShapeToSlideCenter(tempObj, diagramXml, _copyrightKey, id.ToString(), ShapeXmlHelper.AddCopyright), true);
                        }
                        catch (Exception)
                        {
                            // A downloaded file that failed to read or insert is removed before
                            // the error is rethrown to the progress dialog.
                            FileHelper.TryDeleteFile(filePath);
                            throw;
                        }

                        // Recorded only after a successful insert, with the action telling a new
                        // slide apart from the current one.
                        Host.Client.Tracker.TrackEvent(EventCategory.Library, autoNewSlide ? EventAction.InsertToNew : EventAction.InsertToCurrent, Id, id);
                    }
                }, string.Format("{0}", id), tokenSource, null);
        }

        #endregion

        #region override

        protected override async Task RefreshItemsAsync(bool resetIndex, CancellationToken token)
        {
            await base.RefreshItemsAsync(resetIndex, token);

            // Only the first selected tag that parses as an integer counts as the variant key;
            // with none, or with no tags loaded, it stays null and galleries keep their order.
            _selectedVariantKey = Tags?.GetSelectedTagKeys().FirstOrDefault(s => int.TryParse(s, out _));
            if (_selectedVariantKey != null)
                foreach (var itemModel in Items)
                {
                    var sketchesUrl = itemModel.Gallery.FirstOrDefault(IsSelectedVariantImage);
                    if (sketchesUrl != null)
                    {
                        itemModel.Gallery.Move(itemModel.Gallery.IndexOf(sketchesUrl), 0);
                        itemModel.ThumbnailUrl = sketchesUrl;
                    }
                }
        }

        #endregion

        #region 私有方法

        private bool IsSelectedVariantImage(string o)
        {
            // Matches when the file name without its extension ends in "@" plus the variant key. A
            // null name yields false.
            return System.IO.Path.GetFileNameWithoutExtension(o)?.EndsWith("@" + _selectedVariantKey) ?? false;
        }

        #endregion
    }
}
