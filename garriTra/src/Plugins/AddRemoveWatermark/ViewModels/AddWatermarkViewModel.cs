/*
 * Lets the user pick shapes in the active PowerPoint window as a watermark sample, then pastes
 * copies of them onto a list of slides. UseSelection takes the current shape or text selection,
 * selects the same shapes again through the parent's Shapes collection, stores the result as the
 * sample range and renders a thumbnail; IsEditorVisible follows whether a sample is held.
 * AddWatermarkCommand then tags the sample shapes, copies them to the clipboard and pastes them on
 * each chosen slide except the sample's own, tagging and positioning every pasted shape to match.
 * CloseEditor drops the sample, both when a selection is rejected and during finalization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using garriTra.Plugin.AddRemoveWatermark;
using garriTra.Plugins.AddRemoveWatermark.Translations;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Plugins.AddRemoveWatermark.Helpers;
using garriTra.Themes.Extensions.Helpers;
using Microsoft.Office.Interop.PowerPoint;

using MvvmCross;
using MvvmCross.Commands;

using Vanara.Extensions.Reflection;

using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public class AddWatermarkViewModel : BasicWatermarkViewModel
    {
        /// <summary>
        /// Holds one tag value per sample shape, in sample order; RemoveWatermarks reads it by
        /// position, so it must have at least as many entries as any range passed there.
        /// </summary>
        private readonly List<string> _tags = new List<string>();
        /// <summary>
        /// Tag key written onto sample and pasted shapes.
        /// </summary>
        private readonly string _tag = nameof(AddWatermarkViewModel);

        private IMvxCommand _addWatermarkCommand;
        private string _emptyDescriptionKey = string.Empty;
        private ShapeRange _sampleShapeRange;
        private BitmapImage _selectedShapeThumbnail;
        /// <summary>
        /// Parent of the sampled shapes, compared by SlideID so the source slide does not get a
        /// second copy.
        /// </summary>
        private object _selectedShapeTag;
        private List<Slide> _selectedSlides;
        private garriTra.Themes.Extensions.Controls.SlideRangeMode _slideRangeMode = garriTra.Themes.Extensions.Controls.SlideRangeMode.AllSlides;
        private IMvxCommand _useSelectionCommand;
        public AddWatermarkViewModel()
        {
            Kind = AddRemoveWatermarkKind.AddWatermark;
        }

        /// <summary>
        /// True only while a sample range is held; CloseEditor and UseSelection raise its change by
        /// hand because no setter does.
        /// </summary>
        public bool IsEditorVisible => _sampleShapeRange != null;

        public string EmptyDescriptionKey
        {
            get => _emptyDescriptionKey;
            set => SetProperty(ref _emptyDescriptionKey, value, nameof(EmptyDescriptionKey));
        }

        public BitmapImage SelectedShapeThumbnail
        {
            get => _selectedShapeThumbnail;
            set => SetProperty(ref _selectedShapeThumbnail, value, nameof(SelectedShapeThumbnail));
        }

        public List<Slide> SelectedSlides
        {
            get => _selectedSlides;
            set => SetProperty(ref _selectedSlides, value, nameof(SelectedSlides));
        }

        public garriTra.Themes.Extensions.Controls.SlideRangeMode SlideRangeMode
        {
            get => _slideRangeMode;
            set => SetProperty(ref _slideRangeMode, value, nameof(SlideRangeMode));
        }
        /// <summary>
        /// Created once on first access and reused; the work runs through Try with the
        /// adding-watermarks message and a busy controller.
        /// </summary>
        public IMvxCommand AddWatermarkCommand => _addWatermarkCommand ?? (_addWatermarkCommand = new MvxAsyncCommand(async () =>
        {
            await this.Try(AddWatermarks, Resources.AddingWatermarks);
        }));

        public IMvxCommand UseSelectionCommand => _useSelectionCommand ?? (_useSelectionCommand = new MvxAsyncCommand(async () =>
        {
            await UseSelection();
        }));

        public override async Task FinalizeViewModel()
        {
            // Drops the sample before base finalization so no stale range or thumbnail survives.
            CloseEditor();
            await base.FinalizeViewModel();
        }

        private async Task AddWatermarks(BusyIndicatorDialogController controller)
        {
            if (controller != null)
            {
                // Starts a new undo entry before any shapes are pasted.
                Application?.StartNewUndoEntry();

                // Works on a copy, so changes to SelectedSlides during the loop do not affect it;
                // null means no slides are processed.
                var ids = SelectedSlides?.ToList() ?? new List<Slide>();

                controller.SetIndeterminate(true);

                // Rebuilt on each run with one entry per sample shape, e.g. three shapes give
                // three entries.
                _tags.Clear();
                if (_sampleShapeRange != null)
                {
                    for (var i = 1; i <= _sampleShapeRange.Count; i++)
                    {
                        _tags.Add(Constants.Watermark);
                    }
                    
                    // Tags the sample shapes themselves before they are copied, so the pasted
                    // copies carry the same tag.
                    RemoveWatermarks(_sampleShapeRange);
                    _sampleShapeRange.Copy();
                    
                    for (int i = 0, n = ids.Count; i < n; i++)
                    {
                        if (controller.IsCanceled)
                        {
                            return;
                        }
                        var slide = ids[i];

                        // A sample whose parent is not a Slide never matches, so then every listed
                        // slide gets a copy.
                        if (!(_selectedShapeTag is Slide sample) || sample.SlideID != slide.SlideID)
                        {
                            // The slide is selected before Shapes.Paste is called on it.
                            slide.Select();

                            try
                            {
                                // Any failure while pasting or tagging on this slide is ignored
                                // and the loop moves on to the next one.
                                var range = slide.Shapes.Paste();
                                RemoveWatermarks(range);

                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Reports i/n before the slide counts as done, so four slides give 0,
                        // 0.25, 0.5 and 0.75.
                        controller.SetProgress((i * 1.0)/ n);
                        // Briefly yields so the busy dialog can update and a cancel request can be
                        // seen.
                        await Task.Delay(1);
                    }
                }
            }
       }

        /// <summary>
        /// Pairs range[i] with _sampleShapeRange[i] by position (PowerPoint indexes from 1, _tags
        /// from 0) and moves each shape to the sample's Left/Top. A tag that already has a value is
        /// kept.
        /// </summary>
        private void RemoveWatermarks(ShapeRange range)
        {
            if (range is null)
            {
                return;
            }
            for (var i = 1; i <= range.Count; i++)
            {
                if (string.IsNullOrEmpty(range[i].Tags[_tag]))
                {
                    range[i].Tags.Add(_tag, _tags[i - 1]);
                }
                range[i].Left = _sampleShapeRange[i].Left;
                range[i].Top = _sampleShapeRange[i].Top;
            }
        }

        private void CloseEditor()
        {
            _sampleShapeRange = null;
            SelectedShapeThumbnail = null;
            RaisePropertyChanged(nameof(IsEditorVisible));
        }

        private async Task UseSelection()
        {
            // Without a window or selection the editor is closed but EmptyDescriptionKey keeps its
            // current value.
            var window = ActiveWindow;

            var selection = window?.Selection;
            if (selection is null)
            {
                CloseEditor();
                return;
            }
            switch (selection.Type)
            {
                // Text selections also expose a ShapeRange, so they are accepted along with shape
                // selections.
                case PpSelectionType.ppSelectionShapes:
                case PpSelectionType.ppSelectionText:
                    break;
                default:
                    EmptyDescriptionKey = Resources.PleaseSelectShape;
                    CloseEditor();
                    return;
            }
            try
            {
                EmptyDescriptionKey = string.Empty;

                var range = selection.ShapeRange;
                
                _selectedShapeTag = range.Parent;

                // Shape ids are kept because the selection is cleared next and the shapes are
                // looked up again by id.
                var shapes = range.OfType<Shape>().Select(m => m.Id).ToList();
                selection.Unselect();

                // Shapes is read by reflection because Parent is typed as object.
                if (_selectedShapeTag.GetPropertyValue<Shapes>(nameof(Slide.Shapes)) is Shapes shapeChildren)
                {
                    var markers = shapeChildren.Range(Type.Missing).OfType<Shape>().Where(m => shapes.Contains(m.Id));
                    foreach (var shape in markers)
                    {
                        // msoFalse adds each shape to the current selection instead of replacing
                        // it.
                        shape.Select(Microsoft.Office.Core.MsoTriState.msoFalse);
                    }
                }

                _sampleShapeRange = selection.ShapeRange;

                // The thumbnail is set through the resolved Dispatcher so its change is raised on
                // that thread.
                Mvx.IoCProvider.Resolve<Dispatcher>().Invoke(() => SelectedShapeThumbnail = _sampleShapeRange.GetShapeThumbnail());

                await RaisePropertyChanged(nameof(IsEditorVisible));
            }
            catch (Exception)
            {
                // Any failure above is shown as the same select-a-shape message and clears the
                // sample.
                EmptyDescriptionKey = Resources.PleaseSelectShape;
                CloseEditor();
            }
        }
    }
}
