/*
 * Collects the color formats used by shapes in the active PowerPoint presentation and shows them
 * as tiles grouped by color value, next to the presentation's theme colors. The scan covers
 * slides, slide masters and custom layouts, including group members, SmartArt nodes, table cells,
 * lines, shadows and 3-D effects. Loading runs under a busy dialog, either at initialization or
 * from the refresh command: InitializeModel fills _replaceFormatModels, then
 * RefreshExistColorTiles filters that list by the selected color kinds and slide range, groups it
 * by color key, and swaps the tile collection on the main thread while keeping earlier selections.
 * The replace command opens ReplaceThemeColorViewModel with the theme tiles and a per-instance
 * message token, and the select command publishes the selected tiles under that same token.
 */
namespace garriTra.Plugins.UniformColor.ViewModels
{
    using Microsoft.Extensions.Logging;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using MvvmCross.Plugin.Messenger;
    using garriTra.Plugins.UniformColor.Helpers;
    using garriTra.Plugins.UniformColor.Models;
    using garriTra.Plugins.UniformColor.Views;
    using garriTra.Themes.Core.Controls.DialogWindows;
    using garriTra.Themes.Extensions.Controls;
    using garriTra.Themes.Extensions.Models;
    using garriTra.Themes.Extensions.Helpers;
    using garriTra.Helpers.ApplicationHelper;
    using garriTra.Models.OfficeColor;
    using garriTra.Models.Helpers;
    using MahApps.Metro.Controls.Dialogs;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    
    public class UniformColorViewModel : MetroFuncDialogModel
    {

        private readonly ILogger _logger;
        /// <summary>
        /// A new GUID for each view model, passed to the replace dialog and used when publishing,
        /// so subscribers of another instance's token do not receive these messages.
        /// </summary>
        private readonly string _messageToken;
        /// <summary>
        /// Every color format found by the last completed load, before any filtering. It starts
        /// empty, and it keeps its old contents when a load is canceled or no presentation is
        /// active.
        /// </summary>
        private List<ColorFormatModel> _replaceFormatModels;
        private ObservableCollection<ExistColorTile> _existColorTiles;
        private IMvxCommand _refreshCommand;
        private IMvxCommand _replaceCommand;
        private MvxCommand _selectAllThemeColorCommand;
        private SlideRangeMode _slideRangeMode;
        private List<Slide> _slides;
        private ObservableCollection<ThemeColorTile> _themeColorTiles;
        private DocumentWindow _window;
        private readonly ObservableCollection<ColorKindSelector> _colorKinds;

        public UniformColorViewModel(ILogger logger)
        {
            _logger = logger;
            Title = "Uniform Color";

            _replaceFormatModels = new List<ColorFormatModel>();
            _existColorTiles = new ObservableCollection<ExistColorTile>();
            _themeColorTiles = new ObservableCollection<ThemeColorTile>();
            // One selector per ColorKind value. Each starts selected and is wired so that toggling
            // it re-filters the tiles.
            _colorKinds = new ObservableCollection<ColorKindSelector>(
                from i in Enum.GetValues(typeof(ColorKind)).OfType<ColorKind>()
                select CreateColorKindSelector(i));

            _messageToken = Guid.NewGuid().ToString();

            // Grouping by ColorType is attached to the default view of this collection instance.
            // ResetThemeColorTiles clears and refills the instance rather than replacing it, so
            // the grouping stays in place.
            CollectionViewSource.GetDefaultView(ThemeColorTiles).GroupDescriptions.Add(new PropertyGroupDescription("ColorType"));
        }

        public DocumentWindow CurrentWindow
        {
            set => _window = value;
            get => _window;
        }

        public List<Slide> Slides
        {
            set
            {
                // SetProperty returns false for an unchanged reference, so the tiles are
                // re-filtered only when a different list is assigned.
                if (!SetProperty(ref _slides, value)) return;
                RefreshExistColorTiles();
            }
            get => _slides;
        }

        public ObservableCollection<ThemeColorTile> ThemeColorTiles
        {
            set => SetProperty(ref _themeColorTiles, value);
            get => _themeColorTiles;
        }

        public ObservableCollection<ExistColorTile> ExistColorTiles
        {
            private set
            {
                SetProperty(ref _existColorTiles, value);
                // A new tile collection can change whether replacing is possible, so bound
                // controls are asked to re-query the command.
                ReplaceThemeColorCommand.RaiseCanExecuteChanged();
            }
            get => _existColorTiles;
        }

        public SlideRangeMode SlideRangeMode
        {
            set => SetProperty(ref _slideRangeMode, value);
            get => _slideRangeMode;
        }

        public ObservableCollection<ColorKindSelector> ColorKinds => _colorKinds;

        public IMvxCommand SelectThemeColorCommand
        {
            get { return _selectAllThemeColorCommand ?? (_selectAllThemeColorCommand = new MvxCommand(ShowSelectedThemeColorMessage)); }
        }

        public IMvxCommand RefreshColorsCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new MvxAsyncCommand(RefreshColors)); }
        }

        public IMvxCommand ReplaceThemeColorCommand
        {
            get { return _replaceCommand ?? (_replaceCommand = new MvxAsyncCommand(ReplaceThemeColor)); }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            await ShowLoadingColorsAsync();
        }

        private void ShowSelectedThemeColorMessage()
        {
            // The message is published on the main thread, with the current selection read at that
            // moment.
            AsyncDispatcher.ExecuteOnMainThreadAsync(PublishSelectedColors, true);
        }

        private async Task RefreshColors()
        {
            var result = await ShowMessageAsync("Refresh", "Reload the colors of the presentation?", MessageDialogStyle.AffirmativeAndNegative, null);
            // Only an affirmative answer reloads. Any other result keeps the current models and
            // tiles.
            if (result == MessageDialogResult.Affirmative)
            {
                await ShowLoadingColorsAsync();
            }
        }

        private async Task ReplaceThemeColor()
        {
            // The theme tiles and message token travel to the replace dialog in the navigation
            // parameter.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReplaceThemeColorViewModel, UniformColorParameter>
                (new UniformColorParameter(_themeColorTiles, _messageToken));
            ReplaceThemeColorCommand.RaiseCanExecuteChanged();
        }

        private async Task ShowLoadingColorsAsync()
        {
            // Runs InitializeModel through the Try extension, which hands it the
            // BusyIndicatorDialogController used for the title, message and cancellation.
            await this.Try(InitializeModel, "Loading colors...");
        }

        private void OnColorKindPropertyChanged(object o, PropertyChangedEventArgs e)
        {
            // Property changes other than IsSelected are ignored.
            if (e.PropertyName != nameof(ColorKindSelector.IsSelected)) return;
            RefreshExistColorTiles();
        }

        private void RefreshExistColorTiles()
        {
            if (_replaceFormatModels == null) { return; }
            var colorKinds = GetSelectedColorKinds();
            // The selected kinds are captured now, but the grouping query is deferred until
            // ReplaceExistColorTiles materializes it. For example, two fills of RGB value 255 both
            // get the key "msoColorTypeRGB:255" and share one tile holding two models.
            var existColorTiles = 
                from model in _replaceFormatModels
                where IsMatchingColorFormat(model, colorKinds)
                group model by GetColorFormatKey(model) 
                into grouping
                select new ExistColorTile(grouping.ToList());

            AsyncDispatcher.ExecuteOnMainThreadAsync(() => ReplaceExistColorTiles(existColorTiles), true);
        }

        private bool IsMatchingColorFormat(ColorFormatModel model, List<ColorKind> colorKinds)
        {
            // Kinds that are not selected are dropped before the parent of the shape is examined.
            if (!colorKinds.Contains(model.Kind)) return false;

            var target = model.Shape.Parent;
            // Master and layout shapes count only in AllSlides mode. In any other mode they fall
            // through and return false.
            if ((target is CustomLayout || target is Master) && SlideRangeMode == SlideRangeMode.AllSlides) return true;

            if (target is Slide slide)
            {
                // A slide shape matches when its SlideID appears in Slides, whatever the mode is.
                // If Slides is null, no slide shape matches.
                return Slides?.ToList().FirstOrDefault(s => s.SlideID == slide.SlideID) != null;
            }

            return false;
        }

        private void ReplaceExistColorTiles(IEnumerable<ExistColorTile> existColorTiles)
        {
            // Tiles selected before the rebuild are carried over: a new tile is selected when its
            // current color instance is the same object as that of a previously selected tile.
            var selectedTiles = _existColorTiles.Where(t => t.IsSelected).ToList();
            // The tiles are materialized once, so the grouped query is not re-run for each
            // selected tile.
            var tiles = existColorTiles as ExistColorTile[] ?? existColorTiles.ToArray();
            foreach (var selectedTile in selectedTiles)
            {
                tiles.Where(t => ReferenceEquals(t.CurrentColor.Value.Instance, selectedTile.CurrentColor.Value.Instance))
                    .ToList()
                    .ForEach(t => t.IsSelected = true);
            }

            // Assigning through the property raises change notification and refreshes the replace
            // command.
            ExistColorTiles = new ObservableCollection<ExistColorTile>(tiles);
        }

        private static string GetColorFormatKey(ColorFormatModel model)
        {
            // Any non-scheme color is keyed by its RGB value. A theme color is keyed by its
            // ObjectThemeColor, so it stays separate from an RGB color that looks the same.
            if (model.Value.Type != MsoColorType.msoColorTypeScheme)
            {
                return string.Format("{0}:{1}", MsoColorType.msoColorTypeRGB, model.Value.Rgb);
            }

            return string.Format("{0}:{1}", MsoColorType.msoColorTypeScheme, model.Value.ObjectThemeColor);
        }

        private List<ColorKind> GetSelectedColorKinds()
        {
            return ColorKinds.Where(selector => selector.IsSelected).Select(selector => selector.Value).ToList();
        }

        private List<ColorFormatModel> GetAllShapeColorModels(ShapeModel model)
        {
            List<ColorFormatModel> allColorFormatModels = new List<ColorFormatModel>();
            // A group is expanded one level. Each member gets a ShapeModel that reuses the group's
            // parent, key and name, and a nested group member is passed to GetShapeColorModels as
            // it is.
            if (model.Instance.Type == MsoShapeType.msoGroup)
            {
                foreach (var subShape in model.Instance.GroupItems.OfType<Shape>())
                {
                    var currentModel = new ShapeModel(subShape, model.Parent, model.ParentKey, model.ParentName);
                    allColorFormatModels.AddRange(GetShapeColorModels(currentModel));
                }
            }
            else
            {
                allColorFormatModels.AddRange(GetShapeColorModels(model));
            }

            return allColorFormatModels;
        }


        private List<ColorFormatModel> GetShapeColorModels(ShapeModel model)
        {
            var shape = model.Instance;
            var shapeType = shape.Type;
            var uniformColorModels = new List<ColorFormatModel>();

            // Fill-style formats, and text frame colors when a text frame exists, are read only
            // for the listed shape types.
            switch (shapeType)
            {
                case MsoShapeType.msoAutoShape:
                case MsoShapeType.msoFreeform:
                case MsoShapeType.msoLine:
                case MsoShapeType.msoInk:
                case MsoShapeType.msoInkComment:
                case MsoShapeType.msoPicture:
                case MsoShapeType.msoLinkedPicture:
                case MsoShapeType.msoPlaceholder:
                case MsoShapeType.msoTextBox:
                    uniformColorModels.AddRange(ColorFormatsHelper.GetColorFormatsFromShape(shape, model));
                    if (shape.HasTextFrame == MsoTriState.msoTrue)
                        uniformColorModels.AddRange(ColorFormatsHelper.GetColorFormatsFromTextFrame(shape.TextFrame, model));
                    break;
            }

            // Line colors are read for any shape type, but only when both the shape and its line
            // are visible.
            if (shape.Visible == MsoTriState.msoTrue && shape.Line.Visible == MsoTriState.msoTrue)
            {
                uniformColorModels.AddRange(ColorFormatsHelper.GetColorFormatsFromLineFormat(shape.Line, model));
            }

            var application = Application;
            var isSmartArtSupported = application != null && (int)application.GetVersion() > 12;
            // HasSmartArt is consulted only when the application's version number exceeds 12.
            // Because && binds tighter than ||, a shape of type msoSmartArt is read whatever the
            // version.
            if (isSmartArtSupported && shape.HasSmartArt == MsoTriState.msoTrue || shapeType == MsoShapeType.msoSmartArt)
            {
                var nodes = shape.SmartArt.AllNodes.OfType<SmartArtNode>();
                foreach (var node in nodes)
                {
                    // Node shapes are attributed to the outer shape's model, so a replacement
                    // affects the containing shape's entry.
                    uniformColorModels.AddRange(node.Shapes.OfType<Shape>()
                        .SelectMany(nodeShape => ColorFormatsHelper.GetColorFormatsFromShape(nodeShape, model)));
                }
            }

            if (shape.HasTable == MsoTriState.msoTrue || shapeType == MsoShapeType.msoTable)
            {
                var rows = shape.Table.Rows.OfType<Row>();

                foreach (var shapeTableRow in rows)
                {
                    var cells = shapeTableRow.Cells.OfType<Cell>();
                    foreach (var shapeTableCell in cells)
                    {
                        var shapeTableCellShape = shapeTableCell.Shape;
                        uniformColorModels.AddRange(ColorFormatsHelper.GetColorFormatsFromFillFormat(shapeTableCellShape.Fill, model));
                        // For each cell, the cell fill is read, and then the border for every
                        // PpBorderType value, each through the line-format reader.
                        uniformColorModels.AddRange(Enum.GetValues(typeof(PpBorderType)).OfType<PpBorderType>().SelectMany(type => ColorFormatsHelper.GetColorFormatsFromLineFormat(shapeTableCell.Borders[type], model)));
                    }
                }

            }


            // A visible shadow adds one model. Visible 3-D formatting adds two: the extrusion
            // color and the contour color.
            if (shape.Shadow.Visible == MsoTriState.msoTrue)
                uniformColorModels.Add(new ColorFormatModel(shape.Shadow.ForeColor, ColorKind.Shadow, model));

            if (shape.ThreeD.Visible == MsoTriState.msoTrue)
            {
                uniformColorModels.Add(new ColorFormatModel(shape.ThreeD.ExtrusionColor, ColorKind.ThreeD, model));
                uniformColorModels.Add(new ColorFormatModel(shape.ThreeD.ContourColor, ColorKind.ThreeD, model));
            }
            return uniformColorModels;
        }


        private ColorKindSelector CreateColorKindSelector(ColorKind t)
        {
            var kind = new ColorKindSelector(t);
            kind.IsSelected = true;
            kind.PropertyChanged += OnColorKindPropertyChanged;
            return kind;
        }

        private void PublishSelectedColors()
        {
            // Only the tiles selected at publish time are sent, scoped to this instance's token.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(this, new UniformColorMessage(this, ExistColorTiles.Where(e => e.IsSelected).ToList()), _messageToken);
        }

        private async Task InitializeModel(BusyIndicatorDialogController controller)
        {
            controller.SetTitle("Uniform Color");
            controller.SetMessage("Loading colors...");
            // Theme tiles are rebuilt on the main thread and awaited, so they are ready before the
            // shape scan starts.
            await AsyncDispatcher.ExecuteOnMainThreadAsync(ResetThemeColorTiles, true);

            var presentation = ActivePresentation;
            if (presentation != null)
            {
                List<ShapeModel> shapeModels;
                shapeModels = new List<ShapeModel>();
                foreach (var s in presentation.Slides.OfType<Slide>())
                {
                    // Canceling returns before _replaceFormatModels is assigned, which leaves the
                    // previous models and tiles in place.
                    if (controller.IsCanceled) return;
                    var shapes = s.Shapes.OfType<Shape>();
                    shapeModels.AddRange(shapes.Select(shape => new ShapeModel(shape, s, "Slide", string.Format("Slide {0}", s.SlideIndex))));
                    // The short delay yields between slides, so the busy dialog can update and
                    // register a cancel request.
                    await Task.Delay(1);
                }
                foreach (var m in presentation.Designs.OfType<Design>())
                {
                    if (controller.IsCanceled) return;
                    var master = m.SlideMaster;
                    var shapes = master.Shapes.OfType<Shape>();
                    // Master shapes are labeled with the design name, and layout shapes with the
                    // layout's own name.
                    shapeModels.AddRange(shapes.Select(shape => new ShapeModel(shape, master, "Master", master.Design.Name)));
                    foreach (var layout in master.CustomLayouts.OfType<CustomLayout>())
                    {
                        var layoutShapes = layout.Shapes.OfType<Shape>();
                        shapeModels.AddRange(layoutShapes.Select(shape => new ShapeModel(shape, layout, "Layout", layout.Name)));
                    }
                    await Task.Delay(1);
                }
                
                // Colors are extracted only after every shape has been gathered, and this step has
                // no cancellation check.
                _replaceFormatModels = shapeModels.SelectMany(GetAllShapeColorModels).ToList();
            }

            // Without an active presentation, the previous models are re-filtered unchanged.
            RefreshExistColorTiles();
        }

        private void ResetThemeColorTiles()
        {
            ThemeColorTiles.Clear();
            // At most the first ten theme colors become tiles, each cast to OfficeThemeColor.
            var themeTiles = OfficeColorHelper.GetThemeColors(ActivePresentation).ToList().Take(10).Select(color => new ThemeColorTile((OfficeThemeColor)color));
            foreach (var tile in themeTiles)
            {
                ThemeColorTiles.Add(tile);
            }
        }
    }
}
