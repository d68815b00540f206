/*
 * Backs a dialog that applies a chosen theme color in place of colors reported by
 * UniformColorMessage. Prepare stores the message tag and theme tiles, and InitializeViewModel
 * then subscribes only to messages carrying that tag, so Prepare must run first. Each message
 * replaces the stashed ExistColorTiles and rebuilds ParsedColorTiles, one entry per color format.
 * Apply writes the selected theme tile into every stashed tile and every parsed tile, while Undo
 * reverts the parsed tiles and clears the stashed targets. Clicking a listed item selects the
 * shape behind it.
 */
using garriTra.Helpers.SelectionHelper;
using garriTra.Plugins.UniformColor.Models;
using garriTra.Plugins.UniformColor.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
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
        private IMvxCommand _applyCommand;
        private string _messageTag;
        private ObservableCollection<ParsedColorTile> _parsedColorTiles;
        /// <summary>
        /// Holds the list from the latest message; it stays null until a message arrives, which
        /// keeps Apply disabled.
        /// </summary>
        private List<ExistColorTile> _stashColorTiles;
        private IMvxCommand<MouseButtonEventArgs> _selectShapeCommand;
        private ThemeColorTile _selectThemeColorTile;
        /// <summary>
        /// Kept so the subscription can be removed on re-initialization and on finalization.
        /// </summary>
        private MvxSubscriptionToken _token;
        private ObservableCollection<ThemeColorTile> _themeColorTiles;
        private IMvxCommand _undoColorsCommand;

        public ReplaceThemeColorViewModel()
        {
            Header = Resources.UniformColor_ReplaceThemeColor;
            _themeColorTiles = new ObservableCollection<ThemeColorTile>();
            _parsedColorTiles = new ObservableCollection<ParsedColorTile>();

            // Grouping by Kind is set on the default view of this collection instance, which is
            // why OnReceivedMsg clears and refills it rather than assigning a new one.
            var view = CollectionViewSource.GetDefaultView(_parsedColorTiles);
            view.GroupDescriptions.Add(new PropertyGroupDescription("Kind"));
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
                // Apply's availability depends on having a selection, so bound buttons must
                // re-query it.
                ApplyCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<ParsedColorTile> ParsedColorTiles
        {
            get => _parsedColorTiles;
            set => SetProperty(ref _parsedColorTiles, value);
        }

        public IMvxCommand ApplyCommand
            => _applyCommand ?? (_applyCommand =
                   new MvxAsyncCommand(ApplyHandler, CouldApplyHandler));

        public IMvxCommand UndoColorsCommand
            => _undoColorsCommand ?? (_undoColorsCommand =
                   new MvxAsyncCommand(UndoHandler));

        public IMvxCommand<MouseButtonEventArgs> SelectShapeCommand
            => _selectShapeCommand ?? (_selectShapeCommand =
                   new MvxCommand<MouseButtonEventArgs>(SelectShapeHandler));

        public override void Prepare(UniformColorParameter parameter)
        {
            _messageTag = parameter.MessageTag;
            ThemeColorTiles = parameter.ThemeColorTiles;
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Drops any earlier subscription so a repeated initialization does not deliver each
            // message twice.
            if (_token != null)
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Unsubscribe<UniformColorMessage>(_token);
            // The tag filter limits delivery to messages sent for this dialog, and handlers run on
            // the UI thread because they touch bound collections.
            _token = Mvx.IoCProvider.Resolve<IMvxMessenger>().SubscribeOnMainThread<UniformColorMessage>(OnReceivedMsg,
                MvxReference.Weak, _messageTag);
        }

        public override async Task FinalizeViewModel()
        {
            if (_token != null)
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Unsubscribe<UniformColorMessage>(_token);

            await base.FinalizeViewModel();
        }

        private async Task ApplyHandler()
        {
            await MetroMvxViewModelHelper.Try(this, async (BusyIndicatorDialogController controller) =>
                {
                    controller.SetMessage(garriTra.Theme.Extensions.Properties.Resources.Applying);

                    // Stashed tiles get the new target too, so a later message built from them
                    // carries it into fresh parsed tiles.
                    _stashColorTiles.ForEach(t => t.TargetColor = _selectThemeColorTile);

                    foreach (var tile in ParsedColorTiles) tile.Apply(_selectThemeColorTile);

                    await MetroMvxViewModelHelper.ShowToastAsyncEx(this,
                        garriTra.Theme.Extensions.Properties.Resources.AppliedSuccessfully);
                }
                , "fail to Apply officeThemeColor");
        }

        /// <summary>
        /// Example: a selected theme tile with an empty stashed list still yields false.
        /// </summary>
        private bool CouldApplyHandler()
        {
            return SelectThemeColorTile != null
                   && _stashColorTiles != null
                   && _stashColorTiles.Any();
        }

        private async Task UndoHandler()
        {
            await MetroMvxViewModelHelper.Try(this, async () =>
            {
                foreach (var tile in ParsedColorTiles) tile.Undo();

                // The null-conditional covers Undo pressed before any message has arrived.
                _stashColorTiles?.ForEach(t => t.TargetColor = null);

                await MetroMvxViewModelHelper.ShowToastAsyncEx(this,
                    garriTra.Theme.Extensions.Properties.Resources.UndoedSuccessfully);
            }, "fail to undo colors");
        }

        private void OnReceivedMsg(UniformColorMessage message)
        {
            _stashColorTiles = message.ExistColorTiles;

            // Flattens tiles into formats: two tiles with three and one formats give four entries,
            // each carrying its tile's TargetColor at the time the message arrived.
            var parsedColorTiles = from colorTile in message.ExistColorTiles
                from colorFormat in colorTile.ColorFormats
                select new ParsedColorTile(colorFormat, colorTile.TargetColor);

            _parsedColorTiles.Clear();

            foreach (var element in parsedColorTiles) _parsedColorTiles.Add(element);

            // The stashed list just changed, so Apply's enabled state must be re-evaluated.
            ApplyCommand.RaiseCanExecuteChanged();
        }

        private void SelectShapeHandler(MouseButtonEventArgs e)
        {
            // OriginalSource can be any element inside the item template, so only clicks whose
            // DataContext is a ColorFormatModel select a shape; all others are ignored.
            if (!(e.OriginalSource is FrameworkElement element)) return;

            if (!(element.DataContext is ColorFormatModel colorFormatModel)) return;

            ShapeRangeHelper.TrySelect(colorFormatModel.Shape.Instance, true);
        }
    }
}
