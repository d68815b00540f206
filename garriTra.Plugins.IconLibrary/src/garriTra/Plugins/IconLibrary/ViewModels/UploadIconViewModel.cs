using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Drawing = DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.LockedCanvas;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Plugins.IconLibrary.Models;
using MahApps.Metro.Controls.Dialogs;
using PlaceholderType = garriTra.Models.Content.PlaceholderType;
using Core = Microsoft.Office.Core;
using ControlResources = garriTra.Controls.Properties.Resources;
using garriTra.Helpers.ImageHelper;
using Microsoft.Office.Interop.PowerPoint;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Controls.Helpers;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Plugins.IconLibrary.Properties;
using garriTra.Plugins.IconLibrary.Models;

namespace garriTra.Plugins.IconLibrary.ViewModels
{
    public class UploadIconViewModel : UploaderViewModel
    {
        public const double PxDividePt = 1.333147272;

        /// <summary>
        /// The box that each shape is scaled to fit before export; it is set once in the
        /// constructor.
        /// </summary>
        private readonly Rect _maxSize;

        private RelayCommand _loadIconsFromShapesCommand;


        public UploadIconViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            Header = Resources.RibbonButtonUploadIcons_Label;
            ViewType = typeof (Views.UploadIconView);
            ResourceType = ContentType.Icon;

            var iconSize = 48.00669914283859;
            _maxSize = new Rect(0, 0, iconSize, iconSize);

            // Uses the 4 by 3 uploader grid rather than the browsing grid.
            UniformLayout = UiSettings.UploaderUniformLayout;
        }

        /// <summary>
        /// Created on first access and then cached, so bindings always get the same command
        /// instance.
        /// </summary>
        public RelayCommand LoadIconsFromShapesCommand
            =>
                _loadIconsFromShapesCommand
                ??
                (_loadIconsFromShapesCommand =
                    new RelayCommand(LoadIconsFromShapesMethod));

        /// <summary>
        /// Holds a deferred Where query over the selected shapes, so Any and ToList below each run
        /// the freeform check again.
        /// </summary>
        private IEnumerable<Shape> _shapesOnSlide;
        private async void LoadIconsFromShapesMethod()
        {
            var shapeRange = ActiveWindow.Selection.GetSelectedShapeRange(false);
            // When there is no selected shape range, the method does nothing and leaves
            // ConfigModels as it was.
            if (shapeRange != null)
            {
                var shapes = shapeRange.Cast<Shape>().ToList();
                _shapesOnSlide = shapes.Where(CheckIfShapeIsFreeForm);
                if (!_shapesOnSlide.Any())
                {
                    await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, ControlResources.Error,
                        Resources.UploadIcons_ErrorShapesSelected);
                    return;
                }

                var configModels = new List<ConfigModel>();

                // Progress is the count of finished shapes over the total; with 4 shapes it
                // reports 0.25, 0.5, 0.75 and 1.0. The short delay awaits between shapes, so the
                // loop yields control after each item.
                await
                    DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, ControlResources.Loading, ControlResources.PleaseBePatient,
                        async controller =>
                        {
                            var list = _shapesOnSlide.ToList();
                            for (int i = 0; i < list.Count; i++)
                            {
                                var shape = list[i];
                                var configModel = LoadConfig(shape);

                                configModels.Add(configModel);
                                await Task.Delay(1);
                                controller.SetProgress((i + 1) / (double) list.Count);
                            }
                        }, null);

                // Runs only after the progress dialog's work has finished, so the view sees the
                // full list at once.
                ConfigModels = new ObservableCollection<ConfigModel>(configModels);
            }
        }

        private ConfigModel LoadConfig(Shape o)
        {
            // Kept so the shape can be restored at the end, after it has been resized for export.
            var originalRect = o.GetRect();

            // Uniform stretch keeps the shape's aspect ratio while fitting it inside _maxSize.
            var calcRect = StretchHelper.GetStretchRect(originalRect.Size, _maxSize, Stretch.Uniform);
            o.Width = (float)calcRect.Width;
            o.Height = (float)calcRect.Height;

            var guid = ContentHelper.GenerateNewGuid();

            // The PNG and the theme file share one guid and differ only by resource name, which
            // pairs them up.
            var normalFile = string.Format(ControlResources.FileFormatTheme, guid, ControlResources.ResourceNameNormal);
            string destFileName = Path.Combine(TodoFolderPath, normalFile);
            // The export runs after the resize, so the PNG is taken at the fitted size.
            o.Export(destFileName, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);

            var themeFile = string.Format(ControlResources.FileFormatTheme, guid, ControlResources.ResourceNameTheme);
            destFileName = Path.Combine(TodoFolderPath, themeFile);

            // Only the canvas's last child is written. Its lock settings are cleared before its
            // XML is compressed into the theme file. If the last child is neither a shape nor a
            // group, no theme file is written, though the config still names it.
            ShapeXmlHelper.EditDrawingStream(o.GetClipboardDataObject().GetShapeData(), (LockedCanvas canvas) =>
            {
                var fc = canvas.LastChild;
                if (fc != null)
                {
                    if (fc is Drawing.Shape)
                    {
                        var shape = (Drawing.Shape)fc;
                        shape.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = null;
                        CompressorHelper.WriteCompressedStringToFile(destFileName, shape.OuterXml);
                    }
                    else if (fc is Drawing.GroupShape)
                    {
                        var shape = (Drawing.GroupShape)fc;
                        shape.NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks = null;
                        CompressorHelper.WriteCompressedStringToFile(destFileName, shape.OuterXml);
                    }
                }
            });

            var level2 = new ConfigModel
            {
                UniqueId = guid,
                ContentType = ResourceType
            };

            // There is one en-us entry, mapping the Svg placeholder description to the theme file,
            // with the PNG name and an empty list as the remaining arguments.
            level2.Translations = new List<TranslationModel>
            {
                new TranslationModel("en-us", new Dictionary<string, string>
                {
                    {PlaceholderType.Svg.GetDescription(),themeFile}
                },
                normalFile,
                new List<string>()
                )
            };
            level2.Publish = true;

            // Puts back the size and position captured at the start, undoing the resize on the
            // slide.
            o.RestoreRect(originalRect);
            return level2;
        }

        /// <summary>
        /// Only msoFreeform shapes pass this check; all other selected shapes are dropped without
        /// notice.
        /// </summary>
        private static bool CheckIfShapeIsFreeForm(Shape o)
        {
            return o.Type == Microsoft.Office.Core.MsoShapeType.msoFreeform;
        }
    }
}
