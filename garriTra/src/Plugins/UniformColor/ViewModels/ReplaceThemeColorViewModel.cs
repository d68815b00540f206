/*
 * Runs a dialog where the user picks a theme color and applies it to colors found on shapes, or
 * undoes that change. Prepare stores the message tag and theme tiles from the parameter.
 * InitializeViewModel then subscribes to UniformColorMessage under that tag, so Prepare has to run
 * first. Each message replaces the existing-color tiles and rebuilds a flat, grouped list of
 * parsed tiles. Apply and undo walk that list and set or clear TargetColor on the existing tiles.
 */
using garriTra.Models;
using garriTra.Plugins.UniformColor.Models;
using garriTra.Plugins.UniformColor.Views;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Helpers;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace garriTra.Plugins.UniformColor.ViewModels
{
    public class ReplaceThemeColorViewModel : MetroDialogModel<UniformColorParameter>
    {
        private IMvxCommand applyCommand;
        private string mvxMsgToken;
        private ObservableCollection<ParsedColorTile> _parsedColorTiles;
        private List<ExistColorTile> _existColorTiles;
        private IMvxCommand<MouseButtonEventArgs> selectShapeCommand;
        private ThemeColorTile _selectThemeColorTile;
        private ObservableCollection<ThemeColorTile> _themeColorTiles;
        private IMvxCommand undoColorsCommand;

        public ReplaceThemeColorViewModel()
        {
            _themeColorTiles = new ObservableCollection<ThemeColorTile>();
            _parsedColorTiles = new ObservableCollection<ParsedColorTile>();

            //如果类型相同，需要分组显示
            var view = CollectionViewSource.GetDefaultView(_parsedColorTiles);
            // Grouping is attached to the default view of this collection instance, so MsgRecived
            // clears and refills it; assigning a new collection through the ParsedColorTiles
            // setter would lose the grouping.
            view.GroupDescriptions.Add(new PropertyGroupDescription("PropertyName"));
        }
        public ObservableCollection<ThemeColorTile> ThemeColorTiles
        {
            get => _themeColorTiles;
            set => SetProperty(ref _themeColorTiles, value);
        }
        public ThemeColorTile SelectThemeColorTile
        {
            get => _selectThemeColorTile;
            set
            {
                SetProperty(ref _selectThemeColorTile, value);
                // CanApplyCommand depends on the selection, so the button state is re-evaluated on
                // every change.
                ApplyCommand.RaiseCanExecuteChanged();
            }
        }
        public ObservableCollection<ParsedColorTile> ParsedColorTiles
        {
            get => _parsedColorTiles;
            set => SetProperty(ref _parsedColorTiles, value);
        }
        /// <summary>
        /// Apply is enabled only when a theme tile is selected and a message has delivered at least
        /// one existing tile.
        /// </summary>
        public IMvxCommand ApplyCommand => applyCommand ?? (applyCommand = new MvxAsyncCommand(ConfirmApplyCommand, CanApplyCommand));

        public IMvxCommand UndoColorsCommand => undoColorsCommand ?? (undoColorsCommand = new MvxAsyncCommand(CancelUndoColorsCommand));

        public IMvxCommand<MouseButtonEventArgs> SelectShapeCommand => selectShapeCommand ?? (selectShapeCommand = new MvxCommand<MouseButtonEventArgs>(SelectShapeMethod));
        public override void Prepare(UniformColorParameter parameter)
        {
            mvxMsgToken = parameter.MessageTag;
            ThemeColorTiles = parameter.ThemeColorTiles;
        }
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Unsubscribe<UniformColorMessage>(this);
            // Any earlier subscription of this view model is dropped before subscribing with
            // mvxMsgToken; handlers are requested on the UI thread because MsgRecived changes a
            // bound ObservableCollection.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<UniformColorMessage>(this, MsgRecived, MvvmCross.Plugin.Messenger.ThreadOption.UiThread, mvxMsgToken);
        }
        public override async Task FinalizeViewModel()
        {
            // The subscription is removed on finalize so a closed dialog no longer reacts to
            // messages.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Unsubscribe<UniformColorMessage>(this);
            await base.FinalizeViewModel();
        }
        private async Task ConfirmApplyCommand()
        {
            await this.Try(ApplyAsync, "");
        }
        private async Task ApplyAsync(BusyIndicatorDialogController controller)
        {
            controller.SetMessage("");
            // When run through ApplyCommand, CanApplyCommand guarantees that _existColorTiles is
            // non-null and _selectThemeColorTile is set.
            _existColorTiles.ForEach(t => t.TargetColor = _selectThemeColorTile);
            //刷新
            foreach (var colorFormat in ParsedColorTiles)
            {
                colorFormat.Apply(_selectThemeColorTile);
            }
            await this.ShowToastAsync("", 3000);
        }
        private bool CanApplyCommand()
        {
            return _selectThemeColorTile != null
                && _existColorTiles != null
                && _existColorTiles.Any();
        }
        private void MsgRecived(UniformColorMessage a)
        {
            _existColorTiles = a.ExistColorTiles;
            //预处理重新计算的色板
            var colorFormats = _existColorTiles.SelectMany(colorTile => colorTile.ColorFormats.Select(colorFormat => new ParsedColorTile(colorFormat.Value, colorFormat.Kind, colorFormat.Shape)));
            _parsedColorTiles.Clear();
            foreach (var colorTile in colorFormats) _parsedColorTiles.Add(colorTile);
            // A message can turn the existing-tile list from empty to non-empty, so Apply's
            // enabled state is refreshed here.
            ApplyCommand.RaiseCanExecuteChanged();
        }
        private async Task CancelUndoColorsCommand()
        {
            await this.Try(ResetTilesAsync, "");
        }
        private async Task ResetTilesAsync()
        {
            foreach (var colorFormat in ParsedColorTiles)
            {
                colorFormat.Undo();
            }
            // Undo has no CanExecute check and can run before any message arrives, so the
            // null-conditional guards that case.
            _existColorTiles?.ForEach(t => t.TargetColor = null);
            await this.ShowToastAsync("", 3000);
        }
        private void SelectShapeMethod(MouseButtonEventArgs a)
        {
            // Clicks whose source is not a FrameworkElement bound to a ColorFormatModel are
            // ignored.
            if (!(a.Source is FrameworkElement element)) return;
            if (!(element.DataContext is ColorFormatModel colorFormat)) return;

            colorFormat.Shape.Instance.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
        }
    }
}
