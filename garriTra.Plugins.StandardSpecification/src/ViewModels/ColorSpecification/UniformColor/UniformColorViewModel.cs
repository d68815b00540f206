/*
 * Collects every color used on the slides' shapes, groups near-identical colors into tiles, and
 * lets the user map each group onto one of eight theme colors and write that theme color back.
 * Refresh drives the scan: GetAllColor walks the slides under a cancelable progress dialog and
 * fills _colorTiles. Then, on the UI thread, SetThemeColorTiles reads the theme scheme and
 * SetExistColorTiles drains _colorTiles into grouped tiles. The preset, view, reset and apply
 * commands work only on those tiles and on _themeColorScheme, so a Refresh must finish before
 * Apply can write anything.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Helpers;
using garriTra.Controls.Models;
using garriTra.Helpers;
using garriTra.Logger;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;
using Resources = garriTra.Plugins.StandardSpecification.Properties.Resources;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Task = System.Threading.Tasks.Task;
using Window = Microsoft.Office.Interop.PowerPoint.DocumentWindow;

namespace garriTra.Plugins.StandardSpecification.ViewModels.ColorSpecification.UniformColor
{
    public partial class UniformColorViewModel : MetroFuncWindowModel
    {
        /// <summary>
        /// The parameterless form passes a null dialog coordinator to the base.
        /// </summary>
        public UniformColorViewModel() : this(null)
        {
        }

        /// <summary>
        /// The scratch lists and the bound collections all start empty, so the commands can iterate
        /// them before the first scan completes.
        /// </summary>
        public UniformColorViewModel(IDialogCoordinator dialogCoordinator = null) : base(dialogCoordinator)
        {
            _colorTiles = new List<IColorTileFormart>();
            _listExistColorTile = new List<ExsitColorTile>();

            _existColorTiles = new ObservableCollection<ExsitColorTile>();
            _themeColorTiles = new ObservableCollection<ThemeColorTile>();

            Header = Resources.RibbonButtonUniformColor_Label;
            ContentType = typeof(Views.UniformColorView);
        }

        #region  Pies
        /// <summary>
        /// GetAllColor calls ToList on this property, so it must be set before a Refresh runs.
        /// </summary>
        public IEnumerable<Slide> Slides
        {
            get => _slides;
            set => Set(() => Slides, ref _slides, value);
        }

        /// <summary>
        /// Both setters replace the whole collection and raise change notification through Set;
        /// SetExistColorTiles relies on that by assigning a new collection instead of adding items.
        /// </summary>
        public ObservableCollection<ExsitColorTile> ExistColorTiles
        {
            get => _existColorTiles;
            set => Set(() => ExistColorTiles, ref _existColorTiles, value);
        }

        public ObservableCollection<ThemeColorTile> ThemeColorTiles
        {
            get => _themeColorTiles;
            set => Set(() => ThemeColorTiles, ref _themeColorTiles, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first access and then cached in its backing field.
        /// </summary>
        public RelayCommand<ThemeColorTile> SelectedThemeColorCommand => _selectedThemeColorCommand ??
            (_selectedThemeColorCommand = new RelayCommand<ThemeColorTile>(ExecuteSelectedThemeColorCommand));

        public RelayCommand PresetThemeColorCommand => _presetThemeColorCommand ??
           (_presetThemeColorCommand = new RelayCommand(ExecutePresetThemeColorCommand, CanExecutePresetThemeColorCommand));

        public RelayCommand ViewThemeColorCommand => _viewThemeColorCommand ??
            (_viewThemeColorCommand = new RelayCommand(ExecuteViewThemeColorCommand, CanExecuteViewThemeColorCommand));

        public RelayCommand UnselectCommand => _unselectCommand ??
            (_unselectCommand = new RelayCommand(ExecuteUnselectCommand));

        public RelayCommand ResetColorsCommand => _resetColorsCommand ??
            (_resetColorsCommand = new RelayCommand(ExecuteResetColorsCommand));

        public RelayCommand RefreshColorsCommand => _refreshColorsCommand ??
            (_refreshColorsCommand = new RelayCommand(ExecuteRefreshColorsCommand));

        public RelayCommand ApplyCommand => _applyCommand ??
            (_applyCommand = new RelayCommand(ExecuteApplyCommand, CanExecuteApplyCommand));


        #endregion

        #region Main Methods

        /// <summary>
        /// With no application nothing is scanned; otherwise the active window is captured and a
        /// full Refresh is awaited.
        /// </summary>
        public override async void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);

            if (application == null) return;

            ActiveWindow = Application.ActiveWindow;
            await Refresh();
        }

        /// <summary>
        /// Scans the slides in order and sends each top-level shape to GetGroupColor or
        /// GetShapeColor. Cancellation is checked before each slide and each shape, and tiles found
        /// before a cancel are kept. With 3 slides, progress is set to 0.33, 0.67 and then 1.0
        /// after each slide; with no slides the loop never runs and progress is never set.
        /// </summary>
        private async Task GetAllColor()
        {
            await DialogCoordinatorHelper.DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this,
                Controls.Properties.Resources.Refresh,
                Controls.Properties.Resources.PleaseBePatient,
                async controller =>
                {
                    controller.SetCancelable(true);

                    var slides = Slides.ToList();
                    for (var i = 0; i < slides.Count; ++i)
                    {
                        if (controller.IsCanceled) return;

                        var shapes = slides[i].Shapes.Cast<Shape>();
                        foreach (var shape in shapes)
                        {
                            if (controller.IsCanceled) return;

                            var type = shape.Type;
                            if (type== MsoShapeType.msoGroup)
                            {
                                GetGroupColor(shape);
                            }
                            else
                            {
                                GetShapeColor(shape);
                            }
                            // Only the top-level shape and slide wrappers are released here;
                            // shapes inside groups are not.
                            Marshal.ReleaseComObject(shape);
                        }
                        Marshal.ReleaseComObject(slides[i]);

                        // Yields between slides before progress is updated.
                        await Task.Delay(1);
                        controller.SetProgress((i + 1) / (double)slides.Count);
                    }
                }, "get all color failed.");
        }

        private void SetExistColorTiles()
        {
            // The sort must come first: GroupExistColorTile takes index 0 as the seed.
            _colorTiles.Sort();
            // Each GroupExistColorTile call removes at least its seed, so this loop always ends.
            while (_colorTiles.Count > 0)
            {
                GroupExistColorTile();
            }

            // _listExistColorTile is only appended to here, so callers must clear it before a
            // rescan, as ExecuteRefreshColorsCommand does.
            ExistColorTiles = new ObservableCollection<ExsitColorTile>(_listExistColorTile);
        }

        /// <summary>
        /// Builds one group whose background is the seed's color and which holds every remaining
        /// tile within distance 1 of the seed. Matches are measured against the seed only, not
        /// chained: if A to B is 1 and B to C is 1 but A to C is 2, then with seed A, C stays out
        /// and later seeds or joins another group.
        /// </summary>
        private void GroupExistColorTile()
        {
            var colorStanderd = _colorTiles[0];
            var existTile = new ExsitColorTile
            {
                Background = new System.Windows.Media.SolidColorBrush(colorStanderd.Color.ToColor())
            };
            existTile.Colors.Add(colorStanderd);
            _listExistColorTile.Add(existTile);
            _colorTiles.RemoveAt(0);
            
            // When the seed was the last tile there is nothing left to compare.
            if(_colorTiles.Count<=0) return;

            var similarTiles = _colorTiles.Where(tile =>
            {
                if (tile.Color.Distance(colorStanderd.Color) <= 1) return true; return false;
            }).ToList();
            existTile.Colors.AddRange(similarTiles);

            // Removes every match wherever the sort placed it, leaving all non-matches in the
            // list.
            _colorTiles.RemoveAll(tile => tile.Color.Distance(colorStanderd.Color) <= 1);
        }

        /// <summary>
        /// Recurses through nested groups, so colors at any depth are collected. No cancellation
        /// check is made inside a group.
        /// </summary>
        private void GetGroupColor(Shape myshp)
        {
            var shapes = myshp.GroupItems.Cast<Shape>();
            foreach (var shape in shapes)
            {
                if(shape.Type==MsoShapeType.msoGroup)
                {
                    GetGroupColor(shape);
                }
                else
                {
                    GetShapeColor(shape);
                }
            }
        }

        /// <summary>
        /// Each color source is checked on its own, so one shape can add colors from its fill,
        /// line, text, SmartArt, table, shadow and 3-D effect. Any exception stops the remaining
        /// checks for that shape only; colors already added from it stay in _colorTiles.
        /// </summary>
        private void GetShapeColor(Shape shape)
        {
            try
            {
                // Only these types have their own Fill and Line read; other shape types give
                // colors only through the text, SmartArt, table, shadow and 3-D checks below.
                if (shape.Type == MsoShapeType.msoAutoShape ||
                    shape.Type == MsoShapeType.msoFreeform ||
                    shape.Type == MsoShapeType.msoLine ||
                    shape.Type == MsoShapeType.msoInk ||
                    shape.Type == MsoShapeType.msoInkComment ||
                    shape.Type == MsoShapeType.msoPicture ||
                    shape.Type == MsoShapeType.msoLinkedPicture)
                {
                    AddFillColorFormat(shape.Fill);
                    AddLineColorFormat(shape.Line);
                }

                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    // A text frame adds its whole text range's font color as one format.
                    AddColorFormat(shape.TextFrame.TextRange.Font.Color);
                }

                if (shape.HasSmartArt == MsoTriState.msoTrue || shape.Type == MsoShapeType.msoSmartArt)
                {
                    // For each SmartArt node, the text fill is read first, then the fill and line
                    // of each shape drawn for that node.
                    foreach (SmartArtNode node in shape.SmartArt.AllNodes)
                    {
                        AddFillColorFormat(node.TextFrame2.TextRange.Font.Fill);
                        foreach (Microsoft.Office.Core.Shape subShape in node.Shapes)
                        {
                            AddFillColorFormat(subShape.Fill);
                            AddLineColorFormat(subShape.Line);
                            Marshal.ReleaseComObject(subShape);
                        }
                    }
                }

                if (shape.HasTable == MsoTriState.msoTrue || shape.Type == MsoShapeType.msoTable)
                {
                    // A table's own text is read only when its frame actually holds text.
                    if (shape.HasTextFrame == MsoTriState.msoTrue && shape.TextFrame2.HasText == MsoTriState.msoTrue)
                    {
                        AddFillColorFormat(shape.TextFrame2.TextRange.Font.Fill);
                    }

                    // Each cell adds only the fill of its shape; cell borders are not read.
                    foreach (Row row in shape.Table.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            var cellShape = cell.Shape;
                            AddFillColorFormat(cellShape.Fill);
                            Marshal.ReleaseComObject(cell);
                        }
                        Marshal.ReleaseComObject(row);
                    }
                }

                if (shape.Shadow.Visible == MsoTriState.msoTrue)
                {
                    AddColorFormat(shape.Shadow.ForeColor);
                }

                if (shape.ThreeD.Visible == MsoTriState.msoTrue)
                {
                    AddColorFormat(shape.ThreeD.ContourColor);
                    AddColorFormat(shape.ThreeD.ExtrusionColor);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to get shape colors");
            }
        }

        /// <summary>
        /// The parameter is dynamic so one method serves both the PowerPoint fill objects and the
        /// Office Core fills from SmartArt and TextFrame2. The enum comparisons are written against
        /// int values. Solid fills add the fore color, patterned fills add fore and back, and
        /// gradients add each stop's color. Background, mixed, picture and textured fills add
        /// nothing.
        /// </summary>
        private void AddFillColorFormat(dynamic fill)
        {
            if (fill.Visible != (int)MsoTriState.msoTrue) return;

            switch (fill.Type)
            {
                case (int)MsoFillType.msoFillBackground:
                case (int)MsoFillType.msoFillMixed:
                case (int)MsoFillType.msoFillPicture:
                case (int)MsoFillType.msoFillTextured:
                    break;
                case (int)MsoFillType.msoFillSolid:
                    AddColorFormat(fill.ForeColor);
                    break;
                case (int)MsoFillType.msoFillPatterned:
                    AddColorFormat(fill.ForeColor);
                    AddColorFormat(fill.BackColor);
                    break;
                case (int)MsoFillType.msoFillGradient:
                    foreach (var stop in fill.GradientStops)
                    {
                        AddColorFormat(stop.Color);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A visible line always adds both its fore and back color.
        /// </summary>
        private void AddLineColorFormat(dynamic line)
        {
            if (line.Visible != (int)MsoTriState.msoTrue) return;

            AddColorFormat(line.ForeColor);
            AddColorFormat(line.BackColor);
        }

        /// <summary>
        /// Wraps a PowerPoint or an Office Core ColorFormat in its matching tile type; any other
        /// value is dropped. The wrapped format is what ExecuteApplyCommand later hands the theme
        /// color to through SetColor.
        /// </summary>
        private void AddColorFormat<T>(T colorFormat)
        {
            if (colorFormat == null) return;

            if (colorFormat is ColorFormat format)
            {
                var tilePowerPointFormat = new ColorTilePowerPointFormat { ColorFormat = format };
                _colorTiles.Add(tilePowerPointFormat);
            }
            else
            {
                if (!(colorFormat is Microsoft.Office.Core.ColorFormat cor)) return;

                var tileCoreFormat = new ColorTileCoreFormat { ColorFormat = cor };
                _colorTiles.Add(tileCoreFormat);
            }
        }

        private void SetThemeColorTiles()
        {
            // Only the first design's slide master theme is used; themes of any other designs are
            // not offered.
            _themeColorScheme = ActivePresentation.Designs.Cast<Design>().ToList().First().SlideMaster.Theme.ThemeColorScheme;

            // The offered tiles are Light1, Dark1 and Accent1 to Accent6, in that order; Light2
            // and Dark2 are not included.
            var tiles = new List<ThemeColorTile>
            {
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeLight1),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeDark1),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeAccent1),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeAccent2),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeAccent3),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeAccent4),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeAccent5),
                GetThemeColor(_themeColorScheme, MsoThemeColorSchemeIndex.msoThemeAccent6)
            };

            ThemeColorTiles = new ObservableCollection<ThemeColorTile>(tiles);
        }

        /// <summary>
        /// The background is converted from the scheme's RGB value, and the index is kept so Apply
        /// can look up the scheme color again.
        /// </summary>
        private ThemeColorTile GetThemeColor(ThemeColorScheme themeColorScheme, MsoThemeColorSchemeIndex index)
        {
            var tile = new ThemeColorTile
            {
                Background = ColorHelper.Rgb.FromLong(themeColorScheme.Colors(index).RGB).ToBrush(),
                ColorIndex = index
            };

            return tile;
        }

        public override void FinalizeViewModel()
        {
        }

        #endregion

        #region Command Methods

        private void ExecuteSelectedThemeColorCommand(ThemeColorTile obj)
        {
        }

        /// <summary>
        /// Links every selected group to the first selected theme tile, then clears all selections.
        /// If no theme tile or no group is selected, nothing changes. The theme tile's group list
        /// is replaced, not merged, so presetting twice onto one tile keeps only the second batch
        /// in that list, while groups from the first batch still point to the tile through
        /// ReplaceThemeColorTile.
        /// </summary>
        private void ExecutePresetThemeColorCommand()
        {
            var tiles = ThemeColorTiles.FirstOrDefault(tile => tile.IsSelected);
            if (tiles == null) return;

            var existTiles = ExistColorTiles.Where(tile => tile.IsSelected).ToList();
            if (existTiles.Count <= 0) return;

            foreach (var existTile in existTiles)
            {
                existTile.ReplaceThemeColorTile = tiles;
            }

            tiles.ExistColorTiles = existTiles;

            ExecuteUnselectCommand();
        }

        private bool CanExecutePresetThemeColorCommand() => true;

        /// <summary>
        /// Selects exactly the groups mapped to the selected theme tile and deselects every other
        /// group.
        /// </summary>
        private void ExecuteViewThemeColorCommand()
        {
            var tiles = ThemeColorTiles.FirstOrDefault(tile => tile.IsSelected);
            if (tiles == null) return;

            foreach (var tile in ExistColorTiles)
            {
                tile.IsSelected = tile.ReplaceThemeColorTile == tiles;
            }
        }

        private bool CanExecuteViewThemeColorCommand() => true;

        private void ExecuteUnselectCommand()
        {
            foreach (var tile in ExistColorTiles)
            {
                tile.IsSelected = false;
            }

            foreach (var tile in ThemeColorTiles)
            {
                tile.IsSelected = false;
            }
        }

        /// <summary>
        /// After confirmation, removes all mappings and selections on both sides; the slides
        /// themselves are not changed.
        /// </summary>
        private async void ExecuteResetColorsCommand()
        {
            var result = await DialogCoordinator.ShowMessageAsync(this, "",
                Resources.UniformColor_ResetComfirm, MessageDialogStyle.AffirmativeAndNegative);
            if (result != MessageDialogResult.Affirmative) return;

            foreach (var tile in ExistColorTiles)
            {
                tile.IsSelected = false;
                tile.ReplaceThemeColorTile = null;
            }

            foreach (var tile in ThemeColorTiles)
            {
                tile.IsSelected = false;
                tile.Clear();
            }
        }

        /// <summary>
        /// All four collections are cleared before the rescan because SetExistColorTiles and
        /// AddColorFormat only ever append.
        /// </summary>
        private async void ExecuteRefreshColorsCommand()
        {
            var result = await DialogCoordinator.ShowMessageAsync(this, "",
                Resources.UniformColor_RefreshComfirm, MessageDialogStyle.AffirmativeAndNegative);
            if (result != MessageDialogResult.Affirmative) return;

            ExistColorTiles.Clear();
            ThemeColorTiles.Clear();
            _colorTiles.Clear();
            _listExistColorTile.Clear();
            await Refresh();
        }

        /// <summary>
        /// The tile collections are bound to the view, so they are built through the dispatcher.
        /// CheckBeginInvokeOnUI runs the delegate at once on the UI thread and otherwise queues it,
        /// in which case Refresh returns before the tiles exist. The theme tiles are set first
        /// because Apply needs _themeColorScheme.
        /// </summary>
        private async Task Refresh()
        {
            await GetAllColor();
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                SetThemeColorTiles();
                SetExistColorTiles();
            });
        }

        /// <summary>
        /// Opens one undo entry so the whole recoloring can be undone in a single step. Every
        /// collected format in each mapped group gets the mapped theme color, and the mapping is
        /// then cleared, so a repeat Apply changes nothing until new presets are made.
        /// </summary>
        private async void ExecuteApplyCommand()
        {
            await DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, this,
            () =>
            {
                Application.StartNewUndoEntry();
                foreach (var tiles in ExistColorTiles)
                {
                    if (tiles.ReplaceThemeColorTile == null) continue;

                    foreach (var tile in tiles.Colors)
                    {
                        var themeIndex = tiles.ReplaceThemeColorTile.ColorIndex;
                        // The color is taken from the scheme read during the last Refresh, looked
                        // up by the stored index.
                        tile.SetColor(_themeColorScheme.Colors(themeIndex));
                    }

                    tiles.ReplaceThemeColorTile = null;
                }
            }, " fail to unform color");
        }


        private bool CanExecuteApplyCommand() => true;
        #endregion
    }
}
