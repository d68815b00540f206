/*
 * Builds an upload from a single shape. The shape is exported into a temporary presentation, where
 * it is centred on its slide, scaled to fit a target box and rendered as one gallery image. That
 * temporary file then becomes the upload's content and is deleted. Non-freeform shapes render the
 * whole slide at gallery width, while freeform shapes render only the shape itself. The title is
 * taken from the shape's name inside the export callback.
 */
using System;
using Ppt = Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TPath = System.IO.Path;
using TFile = System.IO.File;
using TDirectory = System.IO.Directory;
using IOPath = System.IO.Path;
using System.Windows;
using garriTra.Plugins.Libraries.Shared;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.Libraries.Helpers;

namespace garriTra.Plugins.Libraries.Models
{
    public record ShapeUpload : Upload
    {

        public ShapeUpload(Microsoft.Office.Interop.PowerPoint.Shape input) : base(null, null, null, null)
        {
            var tempPath = TPath.Combine(TPath.GetTempPath(), TPath.GetRandomFileName() + ".pptx");

            HandleGalleryThumbnail((gallery,a) => {
                input.ExportToPresentation(tempPath, (slide, shape) =>
                {
                    Title = shape.Name;
                    var slideWidth = slide.Master.Width;
                    var slideHeight = slide.Master.Height;
                    var size = GalleryConfig.Width;
                    var fSlideRatio = slideWidth / slideHeight;
                    var fSlideSize = (int)(size / fSlideRatio);
                    var isNotFreeform = shape.Type != Ppt.MsoShapeType.msoFreeform;

                    // The rect is saved before alignment, so restoring it at the end undoes both
                    // the centring and the resize.
                    var OriginalPositionRect = shape.GetRect();

                    // Aligning the whole range with msoTrue places every shape relative to the
                    // slide, so this pair centres them horizontally and vertically.
                    slide.Shapes.Range(Type.Missing).Align(
                      Ppt.MsoAlignCmd.msoAlignCenters,
                      Ppt.MsoTriState.msoTrue
                    );
                    slide.Shapes.Range(Type.Missing).Align(
                      Ppt.MsoAlignCmd.msoAlignMiddles,
                      Ppt.MsoTriState.msoTrue
                    );

                    // Non-freeform shapes fit a centred box at 80% of the slide, so a 960x540
                    // slide gives a 768x432 box at (96, 54). Freeforms fit a fixed 256x256 box.
                    var fOffsetSize = isNotFreeform ? new Size(slideWidth * 0.8, slideHeight * 0.8) : new Size(256, 256);
                    var fOffset = new Point(
                      (slideWidth - fOffsetSize.Width) / 2d,
                      (slideHeight - fOffsetSize.Height) / 2d
                    );
                    var fOffsetRect = new Rect(fOffset, fOffsetSize);

                    shape.RestoreRect(ImageHelper.Fit(OriginalPositionRect.Size, fOffsetRect, ImageHelper.Stretch.Uniform));

                    if (isNotFreeform)
                    {
                        slide.Export(gallery, GalleryConfig.Filter, size, fSlideSize);
                    }
                    else
                    {
                      shape.Export(gallery, GalleryConfig.ShapeFormat, 0, 0, PpExportMode.ppRelativeToSlide);
                    }

                    ImageHelper.Compress(gallery, null, 100);
                    shape.RestoreRect(OriginalPositionRect);
                });
            },
            1,
            null,
            a => TFile.Copy(tempPath, a),
            ".pptx");
            TFile.Delete(tempPath);
        }
    }

}
