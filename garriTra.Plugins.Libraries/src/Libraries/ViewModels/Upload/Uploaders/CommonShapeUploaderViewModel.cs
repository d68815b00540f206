/*
 * Turns each selected PowerPoint shape into an upload. BeforePreLoad gathers the valid selected
 * shapes and shows an error if there are none. BeforePreSelect creates a hidden scratch
 * presentation sized to the configured slide size, runs the base step, and closes the scratch
 * presentation in a finally block. GenerateUpload needs that scratch presentation to be open. For
 * each shape it copies the shape, pastes it onto a new blank slide, centers it and can stretch it
 * into a fixed box. It then exports a preview and a pptx payload and deletes the slide. Subclasses
 * supply the validity test and optional hooks around export.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Theme.Extensions.Properties;
using garriTra.Theme.Extensions.Helpers;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Logging;
using Newtonsoft.Json;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Version = garriTra.Helpers.ApplicationHelper.Version;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public abstract class CommonShapeUploaderViewModel : CommonItemUploaderViewModel<Shape>
    {
        public const double PxDividePt = 1.333147272;

        /// <summary>
        /// In points, as assigned to PageSetup; a 16:9 slide.
        /// </summary>
        public static readonly Size DefaultSlideSize = new Size(960, 540);

        private readonly bool _exportSlide;

        private readonly int _exportSlideHeight;

        private readonly int _exportSlideWidth;

        /// <summary>
        /// Null when no shape size is given; otherwise a box of that size centered on the slide.
        /// </summary>
        private readonly Rect? _shapeRect;

        private readonly Size _slideSize;

        private Presentation _presentation;

        protected CommonShapeUploaderViewModel(ContentKind kind, Size? slideSize = null, Size? shapeSize = null,
            bool exportSlide = false, Version minVersion = Version.Office2007) : base(kind, minVersion)
        {
            _slideSize = slideSize ?? DefaultSlideSize;

            if (shapeSize != null)
            {
                // Centers the box: a 960 by 540 slide with a 400 by 300 shape gives a top-left
                // corner of (280, 120).
                var location = new Point((_slideSize.Width - shapeSize.Value.Width) / 2,
                    (_slideSize.Height - shapeSize.Value.Height) / 2);

                _shapeRect = new Rect(location, shapeSize.Value);
            }

            _exportSlideWidth = 960;
            // Keeps the slide's aspect ratio at a fixed width of 960: a 960 by 540 slide gives
            // 540, and a 720 by 540 slide gives 720.
            _exportSlideHeight = (int) (_exportSlideWidth / (_slideSize.Width / _slideSize.Height));

            _exportSlide = exportSlide;
        }

        /// <summary>
        /// Filters the current selection; shapes that fail it are never uploaded.
        /// </summary>
        protected abstract bool IsShapeValid(Shape item);

        protected override async Task<bool> BeforePreLoad()
        {
            // Any null along the window and selection chain leaves SelectedItems null, which the
            // check below treats as empty.
            SelectedItems = ActiveWindow?.Selection?.GetSelectedShapeRange(false)?.OfType<Shape>()
                .Where(IsShapeValid).ToList();

            if (SelectedItems?.Any() ?? false)
            {
                return true;
            }

            await this.ShowMessageAsyncEx(Resources.Error, EmptyToolTip);

            return false;
        }

        protected override async Task<bool> BeforePreSelect()
        {
            try
            {
                // msoFalse creates the scratch presentation without a window, so the user never
                // sees the intermediate slides.
                _presentation = Application.Presentations.Add(MsoTriState.msoFalse);

                // The size is set before any slide is added, so pasted shapes, centering and the
                // exported slide all use this size.
                _presentation.PageSetup.SlideWidth = (float) _slideSize.Width;

                _presentation.PageSetup.SlideHeight = (float) _slideSize.Height;

                return await base.BeforePreSelect();
            }
            catch (Exception ex)
            {
                // Any failure during setup or the base step is logged and turns into a false
                // result instead of an exception.
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to generate uploads");

                return false;
            }
            finally
            {
                // Runs on success and on failure, so work that needs the scratch presentation must
                // finish inside the base call.
                _presentation?.Close();
            }
        }

        protected override async Task<UploadModel> GenerateUpload(Shape item)
        {
            if (_presentation == null)
            {
                throw new ArgumentNullException("presentation");
            }

            // Puts the shape on the clipboard; the paste below depends on this copy.
            item.TryCopy();

            // A new blank slide at position 1 holds only the pasted content, so the range
            // alignment below affects nothing else.
            var slide = _presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);

            // COM collections are 1-based, so [1] is the first pasted shape.
            var shape = slide.Shapes.TryPaste()[1];

            // msoTrue aligns relative to the slide, centering the content horizontally here and
            // vertically on the next line.
            slide.Shapes.Range().Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
            slide.Shapes.Range().Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);

            if (_shapeRect != null)
            {
                var rect = shape.GetRect();

                // Fits the shape's current size into the fixed box before the hooks and export see
                // it.
                var newRect = StretchHelper.GetStretchRect(rect.Size, _shapeRect.Value);

                shape.RestoreRect(newRect);
            }

            await BeforeGenerateUpload(shape);

            // The preview is either the whole slide as JPG at the precomputed size or the shape
            // alone as PNG; the payload is written as pptx from the slide.
            var result = await UploadHelper.GetUpload(Kind, TempFolder, galleryPath =>
            {
                if (_exportSlide)
                {
                    slide.Export(galleryPath, "JPG", _exportSlideWidth, _exportSlideHeight);
                }
                else
                {
                    shape.Export(galleryPath, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);
                }

                galleryPath.CompressImage();
            }, filePath => ClipboardSlideHelper.CopyAndExport(slide, filePath), "pptx");

            await AfterGenerateUpload(shape);

            // Removes the working slide so the next item starts on a fresh slide; this is skipped
            // if an earlier step throws.
            slide.Delete();

            return result;
        }

        /// <summary>
        /// Runs after the shape is placed and sized, before export; does nothing by default.
        /// </summary>
        protected virtual Task BeforeGenerateUpload(Shape item)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs after export and before the slide is deleted; does nothing by default.
        /// </summary>
        protected virtual Task AfterGenerateUpload(Shape item)
        {
            return Task.CompletedTask;
        }
    }
}
