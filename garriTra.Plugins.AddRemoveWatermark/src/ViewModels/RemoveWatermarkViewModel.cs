/*
 * Finds every shape in the active presentation that carries one fixed tag key, groups those shapes
 * by tag value into checkable groups with a thumbnail, and deletes the shapes of the checked
 * groups that lie on the selected slides. The detect command fills the shared _tagShapes list and
 * TagGroups, then raises the two visibility flags. The delete command works only from that list,
 * so it does nothing until detection has run. Both commands are created lazily and run through
 * Try, which hands them a busy-dialog controller for the title, message, progress and cancel
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Plugins.AddRemoveWatermark.Helpers;
using garriTra.Plugins.AddRemoveWatermark.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.AddRemoveWatermark.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using JetBrains.Annotations;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public class RemoveWatermarkViewModel : BasicWatermarkViewModel
    {
        /// <summary>
        /// Only shapes that have a tag under this key are collected. Its value becomes the grouping
        /// key.
        /// </summary>
        private readonly string _tagWatermarkKey;

        [CanBeNull] private IMvxCommand _deleteWatermarkCmd;
        [CanBeNull] private IMvxCommand _detectWatermarkCmd;
        [CanBeNull] private List<Slide> _selectedSlides;
        private ObservableCollection<TagGroup> _tagGroups;
        /// <summary>
        /// Null means detection has not run yet. An empty list means it ran and found nothing,
        /// which is what separates the two visibility flags.
        /// </summary>
        [CanBeNull] private List<TagShape> _tagShapes;

        public RemoveWatermarkViewModel()
        {
            _tagWatermarkKey = "lorneRix.AddRemoveWatermark";

            Kind = AddRemoveWatermarkKind.RemoveWatermark;
            Header = Resources.RibbonButtonAddRemoveWatermark_Label;

            _tagGroups = new ObservableCollection<TagGroup>();
        }

        public bool IsEditorVisible => _tagShapes != null && _tagGroups.Count > 0;

        public ObservableCollection<TagGroup> TagGroups
        {
            get => _tagGroups;
            set => SetProperty(ref _tagGroups, value);
        }

        [CanBeNull]
        public List<Slide> SelectedSlides
        {
            get => _selectedSlides;
            set => SetProperty(ref _selectedSlides, value);
        }

        /// <summary>
        /// Both flags are false before any detection. After one, exactly one of them is true,
        /// unless shapes were found but no group was built.
        /// </summary>
        public bool IsEmptyDescriptionVisible => _tagShapes != null && !(_tagShapes.Count > 0);

        public IMvxCommand DetectWatermarkCommand
        {
            get
            {
                // The command is built on first access and the same instance is returned
                // afterwards.
                return _detectWatermarkCmd ??
                       (_detectWatermarkCmd = new MvxAsyncCommand(async () => await this.Try(Detect,
                           "fail to check watermark")));

                async Task Detect(BusyIndicatorDialogController controller)
                {
                    controller.SetTitle(string.Empty);
                    controller.SetMessage(garriTra.Theme.Extensions.Properties.Resources.Applying);

                    if (_tagShapes == null) _tagShapes = new List<TagShape>();

                    // Clearing the list keeps a repeated detection from adding duplicates of
                    // shapes that were already found.
                    _tagShapes.Clear();

                    var slides = ActiveWindow.Presentation.Slides.OfType<Slide>().ToArray();

                    for (var i = 0; i < slides.Length; i++)
                    {
                        // Cancelling returns at once, so _tagShapes holds only part of the results
                        // and TagGroups keeps its previous contents.
                        if (controller.IsCanceled) return;

                        var slide = slides[i];

                        foreach (var shape in slide.Shapes.OfType<Shape>())
                        {
                            if (controller.IsCanceled) return;

                            if (shape.HasTag(_tagWatermarkKey, null))
                            {
                                var tag = shape.GetTag(_tagWatermarkKey, "");

                                _tagShapes.Add(new TagShape(tag, slide, shape));
                            }
                        }

                        // Progress is reported before the slide counter advances. With 4 slides it
                        // reads 0, 0.25, 0.5 and 0.75, and never reaches 1 inside the loop.
                        controller.SetProgress((i * 1.0) / slides.Length);

                        await Task.Delay(1);
                    }

                    // There is one group per distinct tag value. Its thumbnail comes from the
                    // first shape with that value, and every group starts unchecked.
                    TagGroups = new ObservableCollection<TagGroup>(_tagShapes
                        .GroupBy(t => t.Tag)
                        .Select(t => new TagGroup(t.Key,
                            ShapeThumbnailHelper.GetShapeThumbnail(t.First().Shape,
                                PpShapeFormat.ppShapeFormatPNG), false)));

                    // These properties are computed and have no setter, so the view learns of
                    // their change only through these explicit notifications.
                    await RaisePropertyChanged(() => IsEditorVisible);
                    await RaisePropertyChanged(() => IsEmptyDescriptionVisible);
                }
            }
        }

        public IMvxCommand DeleteWatermarkCommand
        {
            get
            {
                return _deleteWatermarkCmd ??
                       (_deleteWatermarkCmd = new MvxAsyncCommand(async () => await this.Try(Delete,
                           "fail to RemoveWatermark")));

                async Task Delete(BusyIndicatorDialogController controller)
                {
                    controller.SetTitle(string.Empty);
                    controller.SetMessage(garriTra.Theme.Extensions.Properties.Resources.Applying);

                    if (_tagShapes != null)
                    {
                        // Opens a new PowerPoint undo entry, so the deletions below can be undone
                        // as one step.
                        Application.NewUndoEntry();

                        var slideIds = SelectedSlides.Select(t => t.SlideID).ToList();

                        controller.SetCancelable(true);

                        var tags = TagGroups
                            .Where(t => t.IsChecked)
                            .Select(t => t.Tag).ToList();

                        // A shape qualifies only if its tag belongs to a checked group and its
                        // slide ID is among the selected slides.
                        var shapes = _tagShapes
                            .Where(tagShape => tags.Contains(tagShape.Tag))
                            .Where(tagShape => slideIds.Contains(tagShape.Slide.SlideID)).ToList();

                        // The confirmation shows the count even when it is zero. Deletion happens
                        // only on an affirmative answer with at least one shape.
                        var result = await this.ShowMessageAsyncEx(string.Empty,
                            string.Format(Properties.Resources.AddRemoveWatermark_WatermarkDeleteInfo,
                                shapes.Count));

                        if (result == MessageDialogResult.Affirmative && shapes.Count > 0)
                        {
                            var max = shapes.Count;

                            // The loop walks the list from the end. With 3 shapes, progress reads
                            // 0, 1/3 and 2/3 as i goes from 3 to 1.
                            for (var i = shapes.Count; i >= 1; i--)
                            {
                                if (controller.IsCanceled) return;

                                shapes[i - 1].Shape.Delete();
                                // Removing the shape from _tagShapes keeps the cached list in step
                                // with the slides, so the shape is not offered again.
                                _tagShapes.Remove(shapes[i - 1]);

                                controller.SetProgress((max - i) * 1.0 / max);

                                await Task.Delay(1);
                            }

                            // Groups are rebuilt from the shapes that remain. A group whose shapes
                            // are all gone disappears, and a surviving group stays checked if it
                            // was checked before.
                            TagGroups = new ObservableCollection<TagGroup>(_tagShapes
                                .GroupBy(t => t.Tag)
                                .Select(t => new TagGroup(t.Key,
                                    ShapeThumbnailHelper.GetShapeThumbnail(t.First().Shape,
                                        PpShapeFormat.ppShapeFormatPNG), tags.Contains(t.Key))));
                        }
                    }
                }
            }
        }
    }
}
