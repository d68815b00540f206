/*
 * Turns the freeform shapes selected in the active PowerPoint window into icon uploads. The
 * command reads the selection and keeps only freeform shapes, showing an alert if none remain. It
 * then converts each shape on a background task while a progress dialog is shown. Each shape is
 * temporarily resized into a square icon box, exported as a PNG thumbnail, saved as compressed
 * drawing XML in the temp folder and restored to its original bounds. The results then replace the
 * Uploads collection.
 */
namespace garriTra.Plugins.Libraries.ViewModels.Uploader
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using DocumentFormat.OpenXml.Drawing.LockedCanvas;
    using garriTra.Controls.Helpers.DialogCoordinatorHelper;
    using garriTra.Helpers.ClipboardHelper;
    using garriTra.Helpers.ImageHelper;
    using garriTra.Helpers.SelectionHelper;
    using garriTra.Helpers.ShapesHelper;
    using garriTra.Helpers.TextHelper;
    using garriTra.Models.Plugin;
    using garriTra.Models.Session.Content;
    using garriTra.Plugins.Libraries.Models;
    using garriTra.Plugins.Libraries.Models.Content;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;

    public class UploadIconViewModel : UploaderViewModel
    {
        public const double PxDividePt = 1.333147272d;
        private readonly Rect _iconSize;

        private Prism.Commands.DelegateCommand _loadIconsFromShapesCommand = default(Prism.Commands.DelegateCommand);

        private IEnumerable<Shape> _selectedShapes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UploadIconViewModel(IMetroDialogModel viewModel) : base(viewModel, ContentKind.Icon)
        {
            this.Header = Properties.Resources.RibbonButtonUploadIcons_Label;
            this.ViewType = typeof(Views.UploadIconViewPage);
            // Width and height are equal, so the target box is square.
            this._iconSize = new Rect(0, 0, 48.00669914283859, 48.00669914283859);
            // The grid shows 6 columns by 4 rows of 62x62 cells, each holding a 32x32 thumbnail
            // with no margins.
            this.UniformLayout = new UniformLayoutModel(
                columns: 6,
                rows: 4,
                size: new Size(62, 62),
                margin: new Thickness(0),
                thumbnailSize: new Size(32, 32),
                thumbnailMargin: new Thickness(0));
        }

        public Prism.Commands.DelegateCommand LoadIconsFromShapesCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The command is created on first access and cached, so every binding gets the
                // same instance.
                return this._loadIconsFromShapesCommand = this._loadIconsFromShapesCommand ?? new Prism.Commands.DelegateCommand(this.LoadCommandSelectedShapes);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void LoadCommandSelectedShapes()
        {
            // The pattern match fails if there is no window, selection or shape range, and the
            // method then does nothing.
            if (this.ActiveWindow?.Selection?.GetSelectedShapeRange(false)?.OfType<Shape>().ToList() is List<Shape> shapes)
            {
                // The Where query is deferred, so IsIcon runs again each time it is enumerated,
                // both by Any below and by ToList inside the background task.
                this._selectedShapes = shapes.Where(IsIcon);
                // A selection of only pictures or text boxes, for example, ends here with an
                // alert.
                if (this._selectedShapes.Any() == false)
                {
                    await this.DialogCoordinator.ShowAlertAsync(this.ThisViewModel, garriTra.Controls.Properties.Resources.Error, Properties.Resources.UploadIcons_ErrorShapesSelected);
                    return;
                }

                var uploads = new List<UploadModel>();
                // The uploads list is filled inside the background task and read only after the
                // awaited dialog completes.
                await this.DialogCoordinator.ShowSimpleProgressAsync(this.ThisViewModel, garriTra.Controls.Properties.Resources.Loading, garriTra.Controls.Properties.Resources.PleaseBePatient, async (controller) =>
                {
                    await Task.Run(() =>
                    {
                        var shapeList = this._selectedShapes.ToList();
                        for (var i = 0; i < shapeList.Count; i++)
                        {
                            var shape = shapeList[i];
                            var upload = this.LoadIconFromShape(shape);
                            uploads.Add(upload);
                            // Progress is the fraction of shapes done: with 4 shapes it reports
                            // 0.25, 0.5, 0.75 and then 1.0.
                            controller.SetProgress(((i + 1d) / shapeList.Count));
                        }
                    });
                }, "fail to load source files", this.CancellationTokenSource);
                this.Uploads = new ObservableCollection<UploadModel>(uploads);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private UploadModel LoadIconFromShape(Shape shape)
        {
            // The original bounds are kept so the user's shape can be put back after it is resized
            // for export.
            var rect = shape.GetRect();
            // The shape's size is fitted into the square icon box using Uniform stretching.
            var size = StretchHelper.GetStretchRect(rect.Size, this._iconSize, garriTra.Helpers.ImageHelper.Stretch.Uniform);
            shape.Width = (float)size.Width;
            shape.Height = (float)size.Height;
            // One GUID names both the PNG and the XML file, which keeps the pair linked and unique
            // in TempFolder.
            var id = System.Guid.NewGuid().ToString();
            var iconFilename = id + ".png";
            var iconThumbFile = System.IO.Path.Combine(TempFolder, iconFilename);
            shape.Export(iconThumbFile, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);

            var iconShapeFile = id + ".xml";
            var iconFile = System.IO.Path.Combine(TempFolder, iconShapeFile);

            // Only the canvas's last child is written, and only when it is a plain shape or a
            // group shape; otherwise nothing is written to iconFile.
            ClipboardShapeHelper.GetClipboardDataObject(shape).GetShapeData().EditDrawingStream((LockedCanvas canvas) =>
            {
                if (canvas.LastChild is DocumentFormat.OpenXml.Drawing.Shape s)
                {
                    // Locks are cleared so that the stored XML does not carry the shape's lock
                    // settings.
                    s.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = null;
                    iconFile.WriteCompressedStringToFile(s.OuterXml);
                    return;
                }

                if (canvas.LastChild is DocumentFormat.OpenXml.Drawing.GroupShape g)
                {
                    g.NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks = null;
                    iconFile.WriteCompressedStringToFile(g.OuterXml);
                    return;
                }
            });

            // Undoes the resize above, returning the user's shape to its original size and
            // position.
            shape.RestoreRect(rect);

            // The "default" key maps to the compressed XML file, and the PNG serves as the
            // thumbnail.
            return new UploadModel(id, iconThumbFile, new List<string>(), new Dictionary<string, string> { { "default", iconFile } }, ContentKind.Icon);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsIcon(Shape x)
        {
            // Only freeform shapes qualify, so groups, pictures and preset autoshapes are
            // rejected.
            return x.Type == MsoShapeType.msoFreeform;
        }
    }
}
