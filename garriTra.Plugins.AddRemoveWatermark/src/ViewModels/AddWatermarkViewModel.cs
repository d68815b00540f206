/*
 * Lets the user take shapes selected in PowerPoint as a watermark source, preview them as an
 * image, and paste copies onto chosen slides. InitializeViewModel reads the active window's
 * selection and, for shape or text selections, ChangeWatermarkSource stores the source range and
 * builds a thumbnail. When the window closes, the source is checked again against CurrentSelection
 * and kept, cleared or replaced. AddWatermarkCommand runs AddWatermarkToSlidesAsync through the
 * Try helper, which supplies the busy-dialog controller. That method refreshes _randomStringTags
 * before SetTag reads them, tags and copies the source, then pastes onto each selected slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Slides;
using garriTra.Plugins.AddRemoveWatermark.Helpers;
using garriTra.Plugins.AddRemoveWatermark.Properties;
using garriTra.Theme.Extensions.Controls;
using garriTra.Theme.Extensions.Helpers;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using JetBrains.Annotations;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.RandomHelper;
using garriTra.Theme.Core.Controls.DialogWindows;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using View = Microsoft.Office.Interop.PowerPoint.View;

namespace garriTra.Plugins.AddRemoveWatermark.ViewModels
{
    public class AddWatermarkViewModel : BasicWatermarkViewModel
    {
        private readonly string _pngFormat;
        /// <summary>
        /// Holds one random string per source shape: index j-1 belongs to shape j. It is rebuilt
        /// before each run.
        /// </summary>
        private readonly List<string> _randomStringTags;
        /// <summary>
        /// Tag name under which each watermark shape stores its random string.
        /// </summary>
        private readonly string _watermarkTagKey;

        [CanBeNull] private IMvxCommand _addWatermarkCommand;

        /// <summary>
        /// Slides to paste onto. A null value is treated as an empty list, so nothing is pasted.
        /// </summary>
        [CanBeNull] private List<Slide> _selectedSlides;
        [NotNull]
        private SlideRangeMode _slideRangeMode;

        private BitmapImage _usedShapeImage;
        [CanBeNull]
        private ShapeRange _usedWatermarkSource;

        /// <summary>
        /// Parent of the source shapes. When it is a Slide, that slide is skipped during pasting.
        /// </summary>
        private object _watermarkSourceData;
        private Shapes _watermarkSourceShapes;

        [CanBeNull]
        private Selection CurrentSelection;

        private Window _window;

        public AddWatermarkViewModel()
        {
            _pngFormat = "PNG";
            _randomStringTags = new List<string>();
            _watermarkTagKey = "lorneRix.AddRemoveWatermark";
            Kind = AddRemoveWatermarkKind.AddWatermark;
            Header = Resources.RibbonButtonAddRemoveWatermark_Label;
            _slideRangeMode = SlideRangeMode.FromSlide1ToEnd;
        }

        #region Properties

        /// <summary>
        /// Computed from the source field, so every change to that field must raise this property
        /// by hand.
        /// </summary>
        public bool IsEditorVisible => _usedWatermarkSource != null;

        public BitmapImage UsedShapeImage
        {
            get => _usedShapeImage;
            set => SetProperty(ref _usedShapeImage, value);
        }

        [CanBeNull]
        public List<Slide> SelectedSlides
        {
            get => _selectedSlides;
            set => SetProperty(ref _selectedSlides, value);
        }

        public SlideRangeMode SlideRangeMode
        {
            get => _slideRangeMode;
            set => SetProperty(ref _slideRangeMode, value);
        }

        [CanBeNull]
        public IMvxCommand AddWatermarkCommand => _addWatermarkCommand ?? (_addWatermarkCommand = new MvxAsyncCommand(Execute));

        #endregion

        #region Override

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            _window = InitializeWindow;
            // The selection is read once here. Later checks use this value, because
            // SetCurrentSelection is the only other writer.
            _window.Closed += _window_Closed;
            CurrentSelection = Application.ActiveWindow.Selection;

            UsedShapeImage = null;
            _usedWatermarkSource = null;

            // Only shape or text selections can become a watermark source.
            if (CurrentSelection != null
                && (CurrentSelection.Type == PpSelectionType.ppSelectionShapes
                    || CurrentSelection.Type == PpSelectionType.ppSelectionText))
                ChangeWatermarkSource(CurrentSelection);
        }

        private async void _window_Closed(object o, EventArgs t)
        {
            await UpdateWatermarkSourceAsync();
        }

        #endregion

        #region Method

        private async Task Execute()
        {
            await this.Try(AddWatermarkToSlidesAsync, "fail to AddRemoveWatermark;");
        }

        private async Task UpdateWatermarkSourceAsync()
        {
            await NotifyWatermarkSourceChangedAsync();
            await RaisePropertyChanged("IsEditorVisible");
        }

        [CanBeNull]
        private async Task NotifyWatermarkSourceChangedAsync()
        {
            if (CurrentSelection == null)
            {
                ClearWatermarkSource();
                return;
            }

            switch (CurrentSelection.Type)
            {
                // Because && binds tighter than ||, FromSlide1ToEnd keeps the source whatever
                // IsEditorVisible is. Fixed mode keeps it only while the editor is visible.
                case PpSelectionType.ppSelectionNone:
                case PpSelectionType.ppSelectionSlides:

                    if (IsEditorVisible && SlideRangeMode == SlideRangeMode.Fixed || SlideRangeMode == SlideRangeMode.FromSlide1ToEnd)
                        break;

                    ClearWatermarkSource();

                    break;

                case PpSelectionType.ppSelectionShapes:
                case PpSelectionType.ppSelectionText:

                    // Any exception from reading the selection clears the source and shows an
                    // "unsupported shape" message instead of failing.
                    var changeWatermarkFailed = false;
                    try
                    {
                        ChangeWatermarkSource(CurrentSelection);
                    }
                    catch (Exception)
                    {
                        changeWatermarkFailed = true;
                    }


                    if (!changeWatermarkFailed)
                        break;

                    ClearWatermarkSource();
                    await this.ShowMessageAsyncEx(Theme.Extensions.Properties.Resources.Error, Resources.AddRemoveWatermark_ShapeIsNotSupported);

                    break;
            }
        }
        [CanBeNull]
        private void ChangeWatermarkSource(Selection o)
        {
            var selectedShapes = o.ShapeRange;
            _watermarkSourceData = selectedShapes.Parent;

            // Z-order positions identify the selected shapes inside the parent's Shapes
            // collection, which is read later.
            var allZOrderPositions = selectedShapes.OfType<Shape>().Select(shape => shape.ZOrderPosition)
                .ToList();

            o.Unselect();

            _watermarkSourceShapes = _watermarkSourceData.InvokeGetProperty<Shapes>("Shapes");

            // msoFalse adds each match to the selection instead of replacing it. If positions 3
            // and 5 were selected, both shapes end up selected again.
            foreach (Shape shape in _watermarkSourceShapes.Range())
                if (allZOrderPositions.Contains(shape.ZOrderPosition))
                    shape.Select(MsoTriState.msoFalse);

            // Read after the reselection so the range matches the shapes selected again.
            _usedWatermarkSource = o.ShapeRange;

            UsedShapeImage =
                ShapeThumbnailHelper.GetShapeThumbnail(_usedWatermarkSource, PpShapeFormat.ppShapeFormatPNG);

            // Falls back to the clipboard only when the thumbnail helper returns null.
            if (UsedShapeImage != null)
                return;

            UsedShapeImage = GetThumbnailDynamically(o.ShapeRange);
        }
        [CanBeNull]
        private BitmapImage GetThumbnailDynamically([NotNull] ShapeRange shapeRange)
        {
            // Reads the PNG format from the clipboard data of the copied range. Returns null when
            // no data object is available.
            var dataObject = ClipboardShapeHelper.GetClipboardDataObject(shapeRange);
            if (dataObject == null)
                return null;

            using (var imageStream = (System.IO.MemoryStream)dataObject.GetData(_pngFormat))
            {
                return BitmapImageHelper.BitmapFormMemoryStream(imageStream);
            }
        }

        private void ClearWatermarkSource()
        {
            _usedWatermarkSource = null;
            UsedShapeImage = null;
            RaisePropertyChanged("IsEditorVisible");
        }

        private void PreRenewRandomizedString()
        {
            _randomStringTags.Clear();

            // Makes one 10-character string per source shape. For 3 shapes this gives entries 0 to
            // 2.
            for (var i = 1; i <= _usedWatermarkSource.Count; i++)
                _randomStringTags.Add(RandomStringHelper.RandomString(10));
        }

        private void SetTag([CanBeNull] ShapeRange targetShapeRange)
        {
            if (targetShapeRange == null)
                return;

            for (var j = 1; j <= targetShapeRange.Count; j++)
            {
                // Adds a tag only when the shape has none, so an existing tag is kept. Shape j is
                // then moved to the position of source shape j, which requires the range to match
                // the source in count and order.
                if (string.IsNullOrEmpty(targetShapeRange[j].Tags[_watermarkTagKey]))
                    targetShapeRange[j].Tags.Add(_watermarkTagKey, _randomStringTags[j - 1]);

                targetShapeRange[j].Top = _usedWatermarkSource[j].Top;
                targetShapeRange[j].Left = _usedWatermarkSource[j].Left;
            }
        }

        private void SetCurrentSelection(Selection selection)
        {
            CurrentSelection = selection;
        }

        [NotNull]
        private async Task AddWatermarkToSlidesAsync([NotNull] BusyIndicatorDialogController controller)
        {
            if (controller == null)
                return;

            UndoHelper.NewUndoEntry(Application);

            // Copies the list so the loop works on a snapshot of the selected slides.
            var slideIndicesToStammer = SelectedSlides?.ToList() ?? new List<Slide>();

            controller.SetCancelable(true);

            PreRenewRandomizedString();

            // The source is tagged before it is copied, so the pasted shapes carry the same tag
            // values. SetTag on the pasted range then mainly copies positions.
            SetTag(_usedWatermarkSource);
            _usedWatermarkSource.TryCopy();

            var toTotalSlidesCount = slideIndicesToStammer.Count;

            for (var i = 0; i < toTotalSlidesCount; i++)
            {
                if (controller.IsCanceled)
                    break;

                var toPasteSlide = slideIndicesToStammer[i];

                // Skips the slide that owns the source shapes. When the source parent is not a
                // Slide, every selected slide gets a paste.
                if (!(_watermarkSourceData is Slide selectedSlide)
                    || selectedSlide.SlideID != toPasteSlide.SlideID)
                {
                    toPasteSlide.Select();
                    // A paste failure on one slide is ignored so the remaining slides are still
                    // processed.
                    try
                    {
                        var sr = toPasteSlide.Shapes.TryPaste();
                        SetTag(sr);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                // Progress is reported before the index moves on: with 4 slides it reports 0,
                // 0.25, 0.5 and 0.75. The short delay yields so the dialog can update and a cancel
                // can be seen on the next pass.
                controller.SetProgress((i * 1.0) / toTotalSlidesCount);
                await Task.Delay(1);
            }
        }

        #endregion
    }
}
