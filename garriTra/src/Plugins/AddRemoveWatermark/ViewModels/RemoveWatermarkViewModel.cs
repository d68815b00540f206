/*
 * Finds shapes carrying the watermark tag on the slides selected in the active PowerPoint window,
 * groups them by tag value with a thumbnail, and deletes the shapes in the groups the user checks.
 * The detect command runs ScanSlidesAsync under a busy dialog, which refills the shared tagShapes
 * list and rebuilds TagGroups. The delete command runs RemoveTagsAsync, which reads tagShapes, the
 * checked state of TagGroups and SelectedSlides. Detection must run first: until then tagShapes is
 * null and deletion does nothing.
 */
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.AddRemoveWatermark.Helpers;
using garriTra.Plugins.AddRemoveWatermark.Translations;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Plugins.AddRemoveWatermark.Models;
using garriTra.Themes.Core.Controls.DialogWindows;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public class RemoveWatermarkViewModel : BasicWatermarkViewModel
    {
        private readonly string watermarkFlag;
        private IMvxCommand deleteWatermarkCommand;
        private IMvxCommand detectWatermarkCommand;
        private List<Slide> selectedSlides;
        private ObservableCollection<TagGroup> tagGroups;
        /// <summary>
        /// Stays null until the first scan, so the visibility properties can tell "never scanned"
        /// apart from "scanned, none found".
        /// </summary>
        private List<TagShape> tagShapes;

        public RemoveWatermarkViewModel()
        {
            // Shapes are recognised by the tag the add page gives them.
            watermarkFlag = nameof(AddWatermarkViewModel);

            Kind = AddRemoveWatermarkKind.RemoveWatermark;
            tagGroups = new ObservableCollection<TagGroup>();
        }

        /// <summary>
        /// True only after a scan that produced at least one group; before any scan both this and
        /// IsEmptyDescriptionVisible are false.
        /// </summary>
        public bool IsEditorVisible => tagShapes != null && TagGroups.Count > 0;

        public ObservableCollection<TagGroup> TagGroups
        {
            get => tagGroups;
            set => SetProperty(ref tagGroups, value);
        }

        public List<Slide> SelectedSlides
        {
            get => selectedSlides;
            set => SetProperty(ref selectedSlides, value);
        }

        public bool IsEmptyDescriptionVisible => tagShapes != null && tagShapes.Count <= 0;

        /// <summary>
        /// The command is created on first access and then cached.
        /// </summary>
        public IMvxCommand DetectWatermarkCommand => detectWatermarkCommand ?? (detectWatermarkCommand = new MvxAsyncCommand(DetectWatermarkAsync));

        public IMvxCommand DeleteWatermarkCommand => deleteWatermarkCommand ?? (deleteWatermarkCommand = new MvxAsyncCommand(DeleteWatermarkAsync));

        private async Task DetectWatermarkAsync()
        {
            // Try supplies the busy-dialog controller that ScanSlidesAsync uses for progress and
            // cancellation.
            await this.Try(ScanSlidesAsync, Properties.Resources.RibbonButtonAddRemoveWatermark_Label);
        }

        private async Task DeleteWatermarkAsync()
        {
            await this.Try(RemoveTagsAsync, Properties.Resources.RibbonButtonAddRemoveWatermark_Label);
        }

        private async Task ScanSlidesAsync(BusyIndicatorDialogController controller)
        {
            controller.SetMessage(string.Empty);
            controller.SetTitle(TextHelper.WatermarkDetecting);

            if (tagShapes == null)
                tagShapes = new List<TagShape>();

            // Cleared on every scan so rescanning does not add duplicate entries.
            tagShapes.Clear();

            // This local hides the field and reads the window's current selection, not the
            // SelectedSlides property.
            var selectedSlides = ActiveWindow.Selection.SlideRange
                                         .OfType<Slide>().ToList();

            for (var index = 0; index < selectedSlides.Count; index++)
            {
                // Cancelling leaves tagShapes partly filled and TagGroups unchanged.
                if (controller.IsCanceled)
                    return;

                var slide = selectedSlides[index];
                foreach (Shape shape in slide.Shapes.OfType<Shape>())
                {
                    if (controller.IsCanceled)
                        return;

                    if (shape.HasTag(watermarkFlag, null))
                    {
                        var tag = shape.GetTag(watermarkFlag, "");
                        tagShapes.Add(new TagShape(tag, slide, shape));
                    }
                }

                // Progress is reported before advancing, so with 4 slides it goes 0, 0.25, 0.5,
                // 0.75 and never reaches 1.
                controller.SetProgress(index * 1.0 / selectedSlides.Count);

                // The short delay yields so the dialog can repaint and register a cancel.
                await Task.Delay(1);
            }

            // There is one group per distinct tag value, shown with the first shape's thumbnail
            // and starting unchecked.
            TagGroups = new ObservableCollection<TagGroup>(tagShapes.GroupBy(t => t.Tag)
                                                                    .Select(t => new TagGroup(t.Key, t.First().Shape.GetShapeThumbnail(), false)));

            // Both properties are computed from tagShapes, so they must be raised by hand after
            // the scan.
            await RaisePropertyChanged(nameof(IsEditorVisible));
            await RaisePropertyChanged(nameof(IsEmptyDescriptionVisible));
        }

        private async Task RemoveTagsAsync(BusyIndicatorDialogController controller)
        {
            controller.SetMessage(string.Empty);
            controller.SetTitle(TextHelper.WatermarkDeleting);

            if (tagShapes != null)
            {
                // Groups the deletions into a single PowerPoint undo entry.
                Application?.StartNewUndoEntry();

                // Only shapes on slides whose index appears in SelectedSlides are candidates, so
                // SelectedSlides must be set before deleting.
                var idxs = SelectedSlides.Select(t => t.SlideIndex).ToList();

                controller.SetIndeterminate(true);

                var tags = TagGroups.Where(t => t.IsChecked).Select(t => t.Tag).ToList();

                var shapes = tagShapes.Where(tagShape => tags.Contains(tagShape.Tag))
                                      .Where(tagShape => idxs.Contains(tagShape.Slide.SlideIndex))
                                      .ToList();

                // The dialog shows the number of matching shapes, and deletion proceeds only on
                // the affirmative answer with a nonzero count.
                var result = await ShowMessageAsync(TextHelper.WatermarkDeleteTitle,
                                                    string.Format(Properties.Resources.AddRemoveWatermark_WatermarkDeleteInfo, shapes.Count),
                                                    MessageDialogStyle.Affirmative, null);

                if (result == MessageDialogResult.Affirmative && shapes.Count != 0)
                {
                    var count = shapes.Count;
                    // Walks backwards; with 3 shapes, progress after each deletion reads 0, 1/3,
                    // 2/3.
                    for (int i = shapes.Count; i >= 1; i--)
                    {
                        if (controller.IsCanceled)
                            return;
                        shapes[i - 1].Shape.Delete();
                        // Removing the entry keeps the rebuilt groups limited to the shapes that
                        // remain, and groups that were checked stay checked.
                        tagShapes.Remove(shapes[i - 1]);
                        controller.SetProgress((count - i) * 1.0 / count);
                        await Task.Delay(1);
                    }

                    // 移除水印
                    TagGroups = new ObservableCollection<TagGroup>(
                       tagShapes.GroupBy(t => t.Tag)
                                .Select(t => new TagGroup(t.Key, t.First().Shape.GetShapeThumbnail(), tags.Contains(t.Key))));
                }
            }
        }
    }
}
